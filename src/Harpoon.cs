/*
 * An attachable bullet that trails a pooled chain from its gun. It reacts only to triggers from
 * its current target. On attaching, it hands the chain's free end to that target, makes the chain
 * depend on the target's debuff of chainControlledDebuffType, and, when fired from a HarpoonGun,
 * registers the chain with that gun before removing itself. If the target stops being valid, the
 * harpoon and its chain are removed.
 */
using UnityEngine;

public class Harpoon : AttachableBullet {
    public Chain chainPrefab;
    public DebuffType chainControlledDebuffType;

    private HarpoonGun _harpoonGun;
    private Chain _chain;

    protected override void Preload(PoolManager pool, int instances = -1) {
        base.Preload(pool, instances);
        chainPrefab.EnsurePreloaded(pool, instances);
    }

    public override void ShootFrom(BaseGun gun, Vector2 direction) {
        base.ShootFrom(gun, direction);

        // The gun reference changes only when a different gun fires; a gun that is not a
        // HarpoonGun leaves it null.
        if (_harpoonGun != gun) {
            _harpoonGun = null;
            if (gun is HarpoonGun harpoonGun) {
                _harpoonGun = harpoonGun;
            }
        }

        _chain = Managers.Pool.PopFromPool(chainPrefab);
        _chain.SetMaterial(GetMaterial());
        _chain.Connect(gun, this);
    }

    protected override void RecheckTarget() {
        if (!HasValidTarget()) {
            SetTarget(null);
            Remove(RemoveReasonEnum.Dependency);
        }
    }

    public override void Remove(RemoveReasonEnum reason) {
        if (!_chain.IsNull()) {
            _chain.Remove(reason);
        }

        base.Remove(reason);
    }

    protected override void OnTriggerEnter2D(Collider2D other) {
        if (!IsAttached() && _target != null) {
            ITarget otherTargetable = other.gameObject.GetTarget();
            if (_target == otherTargetable) {
                base.OnTriggerEnter2D(other);
            }
        }
    }

    protected override void Attach(IAttachable other) {
        _chain.ConnectEnd(other);
        _chain.AddDependency(Managers.Debuff.GetDebuff(_target, chainControlledDebuffType));
        if (_harpoonGun != null) {
            _harpoonGun.AddChain(_chain);
        }

        // Clearing the chain before Remove keeps Remove from tearing down a chain that is now
        // attached to the target.
        _chain = null;
        SetTarget(null);
        Remove(RemoveReasonEnum.HitTarget);
    }
}
