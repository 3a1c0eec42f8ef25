/*
 * Points a bullet's optional BaseOrientable sprite along the bullet's velocity. The sprite is
 * aimed once when the bullet is shot, and again on each physics step where the velocity differs
 * from _lastVelocity, before the base update runs. If the bullet has no BaseOrientable, none of
 * this touches any sprite.
 */
using UnityEngine;

public class OrientedBullet : DestructibleBullet
{
    private const float MinSpeedForOrientation = 0.1f; // Must move faster than this to be oriented.

    private BaseOrientable _orientable;
    private Vector2 _orientation;

    protected override void Initialize()
    {
        base.Initialize();

        _orientable = GetComponent<BaseOrientable>();
    }

    public override void ShootFrom(BaseGun gun, Vector2 unaryVector)
    {
        base.ShootFrom(gun, unaryVector);
        UpdateSprite();
    }

    protected override void PhysicsUpdate()
    {
        if (HasOrientedSprite() && (GetVelocity() != _lastVelocity))
        {
            UpdateSprite();
        }
        base.PhysicsUpdate();
    }

    protected virtual void UpdateSprite()
    {
        UpdateSprite(GetVelocity());
    }

    protected virtual void UpdateSprite(Vector2 orientation)
    {
        _orientation = orientation;
        // At speeds of 0.1 or less the sprite keeps its last facing, but _orientation is still
        // overwritten with the slow vector.
        if (HasOrientedSprite() && (orientation.magnitude > MinSpeedForOrientation))
        {
            GetOrientable().SetOrientation(orientation);
        }
    }

    protected virtual BaseOrientable GetOrientable()
    {
        return _orientable;
    }

    protected bool HasOrientedSprite()
    {
        return GetOrientable() != null;
    }

    public Vector2 GetOrientation()
    {
        // Returns a unit vector; if the stored orientation is zero, the result is Vector2.zero.
        return _orientation.normalized;
    }
}
