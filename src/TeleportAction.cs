/*
 * Makes the actor disappear and, one second later, reappear on the ground at its AI target's
 * position, then ends.
 */
using System.Collections;
using UnityEngine;

public class TeleportAction : BaseAction
{
    private TerrainManager _terrainManager;
    private AITargeting _aiTargeting;
    private Bounds _groundableBounds;

    protected override void Initialize()
    {
        base.Initialize();
        _terrainManager = Managers.Terrain;
        _aiTargeting = _form.GetComponent<AITargeting>();
        _groundableBounds = _form.GetGroundableBounds();
    }

    public override void Perform()
    {
        base.Perform();
        StartCoroutine(TeleportCoroutine());
    }

    private IEnumerator TeleportCoroutine()
    {
		// The target position is read before the wait, so target movement during that second is
		// ignored.
		var position = _aiTargeting.GetTarget().GetPosition();
		var offset = _groundableBounds.extents.x.FlipIfNeeded(_form.IsFacingRight());
		
		// Ground height is sampled half the groundable width to one side, with the side chosen by
		// facing.
		position.y = _terrainManager.GetGroundAt(position.x + offset);
		position -= _form.GetGroundableOffset();

		_entity.Disappear();
		yield return new WaitForSeconds(1f);
        _entity.Reappear(position);
		OnEnded(false);
    }
}
