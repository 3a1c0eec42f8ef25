/*
 * Swings this object's position and Euler rotation back and forth between the min and max values.
 */
using UnityEngine;

public class SwivelRotation : SafeBehaviour
{
    public Vector3 minAngle;
    public Vector3 maxAngle;
    public Vector3 minPosition;
    public Vector3 maxPosition;

    private void Update()
    {
        // Cosine rescaled to 0..1 on unscaled time: it starts at 1 (max), has a period of 2π
        // seconds and ignores timeScale.
        float cos = (Mathf.Cos(Time.unscaledTime) + 1) / 2;
        transform.position = Vector3.Lerp(minPosition, maxPosition, cos);

        Vector3 angle = Vector3.Lerp(minAngle, maxAngle, cos);
        transform.rotation = Quaternion.Euler(angle.x, angle.y, angle.z);
    }
}
