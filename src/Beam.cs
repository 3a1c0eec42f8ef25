/*
 * A projectile whose bounds come from a child collider and whose orientation is set to the shot
 * direction, mirrored for a left-facing gun. Its post-shoot delay equals its Expirable lifetime,
 * or 0 without one.
 */
using UnityEngine;

public class Beam : BaseProjectile
{
    private Collider2D _collider;
    private BaseOrientable _orientable;

    protected override void Initialize()
    {
        base.Initialize();
        _collider = GetComponentInChildren<Collider2D>();
        _orientable = GetComponent<BaseOrientable>(false);
    }

    public override void ShootFrom(BaseGun gun, Vector2 unaryVector)
    {
        base.ShootFrom(gun, unaryVector);
        if (_orientable != null)
        {
            unaryVector = unaryVector.FlipIfNeeded(!gun.IsFacingRight());
            _orientable.SetOrientation(unaryVector);
        }
    }
    
    public override Bounds GetBounds()
    {
        return _collider.bounds;
    }

    public override float GetPostShootDelay()
    {
        return _expirable != null ? _expirable.lifetime : 0;
    }
}
