/*
 * Abstract damaging field that takes its damage source as the player entity. When anchored, it
 * moves to its anchor each frame and removes itself once the anchor is inactive.
 */
using UnityEngine;

public abstract class Field : DeployedHitbox {
    protected PlayerEntity _entity;

    SafeBehaviour _anchor;

    //Automatic
    public override void OnPop(bool isNew) {
        base.OnPop(isNew);
        _anchor = null;
    }

    //Logic
    public override void SetDamage(ActualDamage damage, IDamageSource damageSource) {
        base.SetDamage(damage, damageSource);
        // Precondition: the damage source must be a PlayerEntity, or this cast throws.
        _entity = (PlayerEntity)damageSource;
    }

    void Update() {
        if(_anchor != null) {
            if(_anchor.IsActive()) {
                ObjectUtils.MoveChild(this, _anchor);
            } else {
                Remove(RemoveReasonEnum.Dependency);
            }
        }
    }

    public void AnchorTo(SafeBehaviour anchor) {
        _anchor = anchor;
    }
}
