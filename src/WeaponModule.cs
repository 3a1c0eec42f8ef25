/*
 * Aimable module that deploys a pooled weapon each time it activates. Activate pops the weapon and
 * makes it attack from the handler's anchor at the current aim angle. Animation state changes are
 * forwarded to the weapon, and the cooldown starts once the animation stops. The weapon follows
 * the form's visibility events and is removed when its animation ends or the module is removed.
 */
using UnityEngine;

public class WeaponModule : AimableModule {
    private const float InvulnerabilityTimeRatio = 0.5f;

    [Tooltip("Weapon deployed by this module.")]
    public ModuleWeapon weaponPrefab;

    private ModuleWeapon _weapon;

    protected override void Preload(PoolManager pool, int instances = -1) {
        base.Preload(pool, instances);

        weaponPrefab.EnsurePreloaded(pool, instances);
    }

    public override void SetPlayerForm(PlayerFormModuleHandler moduleHandler, PlayerForm playerForm, int moduleIndex, bool isPassive = false) {
        base.SetPlayerForm(moduleHandler, playerForm, moduleIndex, isPassive);

        playerForm.onActorEvent += OnActorEvent;
    }

    protected override void Activate() {
        base.Activate();

        _weapon = _pool.PopFromPool<ModuleWeapon>(weaponPrefab, _playerForm.transform, true);
        _weapon.Attack(this, _moduleHandler.GetAnchor(_weapon.anchorType), GetCurrentAngle(), _playerForm.IsFacingRight());
    }

    public override ModuleAnimType GetAnimationType() {
        // The animation type and duration come from the prefab, so they are available before any
        // weapon is deployed.
        return weaponPrefab.GetAnimationType();
    }

    public override float GetAnimationDuration() {
        return weaponPrefab.GetAttackDuration();
    }

    protected override float GetInvulnerabilityTime() {
        // Invulnerability lasts half the attack duration only when the module charges by
        // attacking. Example: a 0.8 s attack gives 0.4 s; otherwise there is none.
        if (!chargeByAttacking) {
            return 0f;
        } else {
            return weaponPrefab.GetAttackDuration() * InvulnerabilityTimeRatio;
        }
    }

    public override void AnimationStateChanged(AnimState oldState, AnimState newState) {
        base.AnimationStateChanged(oldState, newState);

        if (_weapon != null) {
            _weapon.SetAnimationState(newState);
        }

        if (newState.IsStopped()) {
            SetCooldown(cooldown);
        }
    }

    private void OnActorEvent(ActorEventType characterEvent) {
        // Visibility changes reach only a weapon that is still deployed and active in the
        // hierarchy.
        if (_weapon != null && _weapon.gameObject.activeInHierarchy) {
            switch (characterEvent) {
                case ActorEventType.SetVisible:
                    _weapon.SetVisible(true);
                    break;
                case ActorEventType.SetInvisible:
                    _weapon.SetVisible(false);
                    break;
            }
        }
    }

    public void OnWeaponAnimationEnded() {
        if (_weapon != null) {
            _weapon.Remove(RemoveReasonEnum.Dependency);
            // Cleared so that later animation changes and actor events skip the removed weapon.
            _weapon = null;
        }
    }

    public override void Remove(RemoveReasonEnum reason) {
        base.Remove(reason);

        if (_weapon != null) {
            _weapon.Remove(RemoveReasonEnum.Dependency);
        }

        if (_playerForm != null) {
            _playerForm.onActorEvent -= OnActorEvent;
        }
    }
}
