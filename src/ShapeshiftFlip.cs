/*
 * Flips the entity's active form, passing true, each time the entity raises onShapeshift.
 */
using UnityEngine;

public partial class ShapeshiftFlip : SafeBehaviour {
    private ActorEntity _entity;

    protected override void Initialize() {
        base.Initialize();

        _entity = this.GetComponent<ActorEntity>();
        _entity.onShapeshift += OnShapeshift;
    }

    private void OnShapeshift() {
        _entity.GetActiveForm().Flip(true);
    }
}
