/*
 * Adds an attack hitbox and a trail to the homing ultimate. They are live from each attack's
 * retarget until the next teleport or the finish, and each attack also fires an animator trigger
 * and a delayed sound.
 */
using System;
using UnityEngine;

public class UltimateHomingForm_Hitbox : UltimateHomingForm
{
    public AttackHitbox hitbox;
    public TrailGenerator trail;
    public AudioClip attackSound;
    public float attackSoundDelay;

    public override void OnPop(bool isNew)
    {
        base.OnPop(isNew);
        EnableHitbox(false);
    }

    protected override void Teleport()
    {
        // Turned off before the jump; when attacks remain, the Retarget that follows turns it back
        // on in NextAttack.
        EnableHitbox(false);
        base.Teleport();
    }

    protected override void NextAttack()
    {
        base.NextAttack();
        EnableHitbox(true);
        _animator.SetTrigger(AnimatorConstants.UltimateAttack);
        // The sound plays attackSoundDelay seconds after the attack starts, through a coroutine on
        // this object.
        StartCoroutine(TimeUtils.DoAfterSeconds(() =>
        {
            Managers.Audio.Play(attackSound, gameObject, false, false, 1f, true, false, false, true);
        }, attackSoundDelay, false));
    }

    protected override void GoToFinish()
    {
        base.GoToFinish();
        EnableHitbox(false);
        _animator.SetTrigger("Idle");
    }

    public override void OnOutgoingDamage(DamageResult result, IDamageable target)
    {
        if (target.GetTargetType() != TargetTypeEnum.Actor)
        {
            // Hits on non-actor targets skip the attacker's hit stop.
            result.attackerHitStop = false;
        }
        base.OnOutgoingDamage(result, target);
    }

    private void EnableHitbox(bool enable)
    {
        hitbox.SetGameObjectActive(enable);
        trail.SetGameObjectActive(enable);
    }
}
