/*
 * Shield field that marks its player entity Shielded from Init until Remove. It picks an animator
 * trigger and a rotation from the active form's field size. On contact it asks each destructible
 * bullet to reflect, and hurts the bullet with blockBulletDamage when reflection fails.
 */
using UnityEngine;

public class ForceField : Field {
    /// <summary>
    /// Tall and Wide share the Normal trigger; Wide is set apart only by the 90 degree rotation
    /// applied in Init.
    /// </summary>
    static MyDictionary<FieldSize, string> _triggers;
    static ForceField() {
        _triggers = new MyDictionary<FieldSize, string>();
        _triggers.Add(FieldSize.Mini, "Mini");
        _triggers.Add(FieldSize.Tall, "Normal");
        _triggers.Add(FieldSize.Wide, "Normal");
    }

    public Damage blockBulletDamage;

    Animator _animator;

    protected override void Initialize() {
        base.Initialize();

        tag = "Shield";

        _animator = GetComponent<Animator>();
    }

    public override void Init(Vector2 position) {
        base.Init(position);

        _entity.SetState(PhysicalStateEnum.Shielded, true);

        // The active form must be a PlayerForm for this cast to succeed.
        var field = ((PlayerForm)_entity.GetActiveForm()).fieldSize;

        _animator.SetTrigger(_triggers[field]);

        transform.localRotation = field == FieldSize.Wide ? Quaternion.AngleAxis(90, Vector3.forward) : Quaternion.identity;
    }

    /// <summary>
    /// Replaces the base damage logic entirely, so only destructible bullets are affected by this
    /// field.
    /// </summary>
    protected override void OnTriggerEnter2D(Collider2D collider) {
        var bullet = collider.gameObject.GetComponent<DestructibleBullet>();
        if(bullet != null && !bullet.TryReflect(_entity)) {
            DamageUtils.Hurt(_entity, bullet, blockBulletDamage, Vector2.zero);
        }
    }

    public override void Remove(RemoveReasonEnum reason) {
        _entity.SetState(PhysicalStateEnum.Shielded, false);
        base.Remove(reason);
    }
}
