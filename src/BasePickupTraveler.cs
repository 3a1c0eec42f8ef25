/*
 * A pooled pickup that goes from its spawn point to a meter and adds to that meter when it
 * arrives. Spawn positions it, registers it with the pickup manager and starts the lifetime
 * coroutine. If the spawn point is already within DockDistance of the meter, the pickup stays
 * still for NoMovementLifetime. Otherwise it steers toward the meter every frame at a speed the
 * subclass picks from the remaining distance. Both paths end in Collect, which adds to the meter
 * and removes the pickup, and Remove unregisters it from the manager.
 */
using System.Collections;
using UnityEngine;

public abstract class BasePickupTraveler : PoolObject
{
    private const float DockDistance = 0.5f;
    private const float NoMovementLifetime = 0.5f;

    protected BaseSceneManager _sceneManager;
    private PickupManager _pickupManager;

    private Vector2 _origin;

    public abstract Vector2 GetMeterPosition();
    protected abstract void AddToMeter();
    public abstract float GetPickupSpeed(float distanceToMeter);

    protected override void Initialize()
    {
        base.Initialize();
        _sceneManager = Managers.Scene;
        _pickupManager = Managers.Pickup;
    }

    public void Spawn(Vector2 origin)
    {
        _origin = origin;
        // The local position is the offset from the parent's world position, times 10. For
        // example, an origin of (1, 2) under a parent at (0, 0.5) gives (10, 15).
        transform.localPosition = ToLocal(_origin);
        _pickupManager.RegisterTraveler(this);

        StartCoroutine(LifetimeCoroutine());
    }

    protected virtual IEnumerator LifetimeCoroutine()
    {
        WaitForEndOfFrame waitFrame = new WaitForEndOfFrame();

        //Wait for a while around the meter: minimum time to take in the gorgeous particle effect...
        if ((GetMeterPosition() - _origin).magnitude <= DockDistance)
        {
            float time = 0;
            while (time < NoMovementLifetime)
            {
                // Sets the world position every frame, so the pickup stays on the spawn point even
                // if its parent moves.
                transform.position = _origin;
                yield return waitFrame;
                // Uses unscaled time during Victory so the wait does not depend on the time scale.
                time += GetDeltaTime();
            }
        }
        //... or go straight to the meter, if origin is far away.
        else
        {
            yield return MovePickupCoroutine();
        }

        Collect();
    }

    private IEnumerator MovePickupCoroutine()
    {
        WaitForEndOfFrame waitFrame = new WaitForEndOfFrame();

        float dist;
        do
        {
            // The loop is do-while and waits before moving, so the pickup takes at least one step.
            // The distance is measured again every frame because the meter position can change.
            yield return waitFrame;

            Vector2 vectorToTarget = GetMeterPosition() - GetPosition();
            dist = vectorToTarget.magnitude;

            float moveSpeed = GetPickupSpeed(dist);

            // Each step is speed times delta time along the current direction. The speed comes
            // from GetPickupSpeed, so subclasses can speed up or slow down near the meter.
            SetPosition(GetPosition() + vectorToTarget.normalized * moveSpeed * GetDeltaTime());

        } while (dist > DockDistance);
    }

    public void Collect()
    {
        AddToMeter();
        // Every collection, whether after the wait or after travelling, removes the pickup with
        // the TimeOut reason.
        Remove(RemoveReasonEnum.TimeOut);
    }

    private float GetDeltaTime()
    {
        if (_sceneManager.GetPlayState() == PlayStateEnum.Victory)
        {
            return Time.unscaledDeltaTime;
        }
        else
        {
            return Time.deltaTime;
        }
    }

    private Vector2 ToLocal(Vector2 position)
    {
        return (position - (Vector2)transform.parent.position) * 10f;
    }

    public override void Remove(RemoveReasonEnum reason)
    {
        _pickupManager.UnregisterTraveler(this);
        base.Remove(reason);
    }
}
