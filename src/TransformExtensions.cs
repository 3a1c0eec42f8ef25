/*
 * Reads and sets 2D rotation about the z axis and snaps it to 15° steps. ClampedRotateCoroutine
 * spins a transform on physics ticks and can orbit it around an offset pivot. The coroutine never
 * finishes on its own, so whoever starts it must stop it.
 */
using System.Collections;
using UnityEngine;

public static class TransformExtensions
{
    private const float AngleStep = 15f;

    public static float GetRotation(this Transform transform)
    {
        // Euler z, reported in the range 0–360 even after a negative angle was set.
        return transform.rotation.eulerAngles.z;
    }

    public static void SetRotation(this Transform transform, float angle)
    {
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    public static void SetClampedRotation(this Transform transform, float angle)
    {
        // For example, 22° gives 1.47 steps, which rounds to 15°, and 23° gives 1.53 steps, which
        // rounds to 30°.
        transform.SetRotation(angle.RoundToStep(AngleStep));
    }

    public static void ResetRotation(this Transform transform)
    {
        transform.rotation = Quaternion.identity;
    }

    public static IEnumerator ClampedRotateCoroutine(this Transform transform, float speed = 0f, float acceleration = 0f, Vector2 pivotOffset = default)
    {
        // The unsnapped angle is accumulated separately, so slow speeds still build up to the next
        // 15° step instead of being rounded away each tick.
        float rotation = transform.GetRotation();

        Vector2 previousOffset = GetRotationOffset(rotation, pivotOffset);

        while (true)
        {
            yield return new WaitForFixedUpdate();
            float deltaTime = Time.fixedDeltaTime;
            rotation += speed * deltaTime;
            // Speed is updated after the rotation step, so acceleration affects the next tick.
            speed += acceleration * deltaTime;
            transform.SetClampedRotation(rotation);

            if (pivotOffset != Vector2.zero)
            {
                Vector2 offset = GetRotationOffset(rotation, pivotOffset);
                // The position moves by the change in the rotated pivot offset. For example,
                // offset (1, 0) turning from 0° to 90° moves it by (−1, 1). The offset follows the
                // unsnapped angle, not the displayed one.
                transform.SetPosition(transform.GetPosition() - previousOffset + offset);
                previousOffset = offset;
            }
        }
    }

    private static Vector2 GetRotationOffset(float rotation, Vector2 pivotOffset)
    {
        return Quaternion.Euler(0f, 0f, rotation) * pivotOffset;
    }
}
