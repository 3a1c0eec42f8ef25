/*
 * A boomerang bound to its gun by a Chain. ShootFrom pops a chain from the gun to this boomerang,
 * registers the boomerang as a chain dependency, and can copy its material to the chain. Each
 * physics step shifts the boomerang by the gun's movement since the previous step, so it travels
 * with the gun.
 */
using UnityEngine;

// for now there's no distinction between projectiles that can only exist if their parent exists, and those that exist independently, so this has to become a boomerang with a chain prefab.
public class ChainBoomerang : Boomerang
{
    private const float DockingSquareDistance = 0.1f;

    public Chain chainPrefab;
    public bool propagateMaterialToChain;

    private Chain _chain;
    private Vector2 _lastGunPosition;

    protected override void Preload(PoolManager pool, int instances = -1)
    {
        base.Preload(pool, instances);
        chainPrefab.EnsurePreloaded(pool, instances);
    }

    protected override void PhysicsUpdate()
    {
        base.PhysicsUpdate();
        SetPosition(GetPosition() + _gun.GetPosition() - _lastGunPosition);
        _lastGunPosition = _gun.GetPosition();
    }

    public override void ShootFrom(BaseGun gun, Vector2 direction)
    {
        base.ShootFrom(gun, direction);
        _chain = Managers.Pool.PopFromPool(chainPrefab);
        _chain.Connect(gun, this);
        _chain.AddDependency(this);
        if (propagateMaterialToChain)
        {
            _chain.SetMaterial(GetMaterial());
        }
        _lastGunPosition = _gun.GetPosition();
    }

    public override void Remove(RemoveReasonEnum reason)
    {
        if (!_chain.IsNull())
        {
            // Unregistered first so the chain's Remove does not remove this boomerang a second
            // time.
            _chain.RemoveDependency(this);
            _chain.Remove(reason);
        }
        base.Remove(reason);
    }

    protected override void UpdateSprite()
    {
        Vector2 distance = GetDistanceToOrigin();
        // Farther than about 0.32 units from the origin, the sprite points away from the origin;
        // closer in, the default sprite logic runs.
        if (distance.sqrMagnitude > DockingSquareDistance)
        {
            UpdateSprite(-distance);
        }
        else
        {
            base.UpdateSprite();
        }
    }
}
