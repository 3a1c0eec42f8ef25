/*
 * Base for items a player collects. A trigger contact with a Player-tagged collider calls
 * OnPickedUp, which removes the pickup only when TryPickUp succeeds. By default TryPickUp asks
 * CanPickUp, then has the pickup manager create a traveler that shows the animator controller if
 * one is set, or else the sprite. Subclasses supply the type and may override either check. While
 * the pickup is enabled, a coroutine makes its own material flash white in a loop.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Interactive object that when touched by a player, is picked up.
/// </summary>
public abstract class Pickup : PhysicalObject
{
    #region Private fields
    /// <summary>
    /// Cached reference to the pickup manager.
    /// </summary>
    protected PickupManager _pickupManager;

    /// <summary>
    /// Cached from InitializeBounds because GetBounds returns this collider's bounds.
    /// </summary>
    private Collider2D _collider;
    #endregion

    private const float FlashOffTime = 1f;
    private const float FlashOnTime = 0.15f;

    protected abstract PickupType GetPickupType();

    protected override void InitializeBounds()
    {
        base.InitializeBounds();
        _collider = GetComponent<Collider2D>();
    }

    protected override void Initialize()
    {
        base.Initialize();

        _pickupManager = Managers.Pickup;

        // Clone the material so its individual
        _renderer.material = new Material(_renderer.material);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Unity stops coroutines when the object is deactivated, so each time the pickup is
        // enabled again it starts a new flash loop.
        StartCoroutine(PickupMaterialCoroutine());
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
            // A Player-tagged collider is expected to carry a PlayerForm on the same object.
            OnPickedUp(collider.gameObject.GetComponent<PlayerForm>().GetPlayerEntity());
        }
    }

    public void OnPickedUp(PlayerEntity entity)
    {
        if (TryPickUp(entity.GetPlayer()))
        {
            Remove(RemoveReasonEnum.PickedUp);
        }
    }

    /// <summary>
    /// How to create a pickup traveler.
    /// </summary>
    protected virtual bool TryPickUp(BasePlayer player)
    {
        bool result = CanPickUp(player);
        if (result)
        {
            CreatePickupTraveler(player);
        }
        return result;
    }

    protected PlayerPickupTraveler CreatePickupTraveler(BasePlayer player)
    {
        // The traveler starts at the pickup's current position and carries the subclass's pickup
        // type.
        PlayerPickupTraveler pickupTraveler = _pickupManager.CreatePickupTraveler(GetPosition(), GetPickupType(), player);
        if (_animator.runtimeAnimatorController != null)
        {
            pickupTraveler.SetAnimationController(_animator.runtimeAnimatorController);
        }
        else
        {
            pickupTraveler.SetSprite(_renderer.sprite);
        }
        return pickupTraveler;

    }

    public override Bounds GetBounds()
    {
        return _collider.bounds;
    }

    protected virtual bool CanPickUp(BasePlayer player)
    {
        return true;
    }

    private IEnumerator PickupMaterialCoroutine()
    {
        WaitForSeconds waitOn = new WaitForSeconds(FlashOnTime);
        WaitForSeconds waitOff = new WaitForSeconds(FlashOffTime);
        WaitForEndOfFrame waitFrame = new WaitForEndOfFrame();
        Material material = _renderer.material;
        material.ClearColorization(ColorizeType.Overlay);

        // A random start delay between 0.01 and 1.15 seconds keeps pickups that were enabled
        // together from flashing in step.
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.01f, (FlashOffTime + FlashOnTime)));

        // Each cycle waits 1 second, fades the white overlay in, holds it for 0.15 seconds, then
        // fades it out.
        while (true)
        {
            yield return waitOff;
            // The overlay rises in steps of 0.1, one step per frame, for about ten frames.
            for (float i = 0f; i < 1f; i += 0.1f)
            {
                material.Colorize(ColorizeType.Overlay, Colors.White, i);
                yield return waitFrame;
            }
            // The overlay is set to exactly 1 here because the summed float steps may stop short
            // of it.
            material.Colorize(ColorizeType.Overlay, Colors.White, 1f);
            yield return waitOn;
            for (float i = 1f; i > 0f; i -= 0.1f)
            {
                material.Colorize(ColorizeType.Overlay, Colors.White, i);
                yield return waitFrame;
            }
            // The overlay is set back to exactly 0 for the same reason before the next cycle.
            material.Colorize(ColorizeType.Overlay, Colors.White, 0f);
        }
    }
}
