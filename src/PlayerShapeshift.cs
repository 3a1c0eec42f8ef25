/*
 * On each physics step, consumes a queued shapeshift press when the entity allows it and switches
 * to the next form, returning true only then.
 */
using UnityEngine;

public class PlayerShapeshift : BasePlayerFormComponent, IActorControlComponent
{
	public bool DoPhysicsUpdate()
	{
		bool result = false;
		// The press is peeked first so it stays queued while shapeshifting is not allowed.
		if (this._entity.GetInput().PeekButton(InputActionEnum.Shapeshift) != null && this._entity.CanShapeshift(false))
		{
			this._entity.GetInput().DequeueButton(InputActionEnum.Shapeshift, false);
			this._entity.ShapeshiftNext(true);
			result = true;
		}
		return result;
	}

	private void AddOffsetWithFacing(Vector3 offset)
	{
		// Mirrors the x offset when the form faces left.
		base.transform.position += new Vector3(this._form.IsFacingRight() ? offset.x : (-offset.x), offset.y, offset.z);
	}

	public int GetPriority()
	{
		return GameConstants.ShapeshiftPriority;
	}

	[Tooltip("Can shapeshift while climbing?")]
	public bool clingShapeshift;

	[Tooltip("Sound effect played when shapeshifting.")]
	public AudioClip transformSound;
}
