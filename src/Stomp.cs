/*
 * Lets a player land on an enemy. When a collider under a PlayerJump enters this trigger, the
 * owning form's entity is passed to LandOnEnemy with the bounce setting.
 */
using UnityEngine;
using UnityEngine.Assertions;

public partial class Stomp : SafeBehaviour {
    [Tooltip("Should the attacker bounce upwards after stomping this?")] public bool bounce = true;

    private ActorEntity _entity;

    protected override void Initialize() {
        base.Initialize();
        _entity = this.GetComponentInParent<Form>().GetEntity();
    }

    void OnTriggerEnter2D(Collider2D collider) {
        PlayerJump playerJump = collider.GetComponentInParent<PlayerJump>();
        if (playerJump != null) {
            playerJump.LandOnEnemy(_entity, bounce);
        }
    }
}
