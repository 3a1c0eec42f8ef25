/*
 * Walks a form on the ground. While grounded and able to move, the input axis accelerates
 * horizontal velocity toward walkSpeed, scaled by ground grip, and sets facing. It always returns
 * false from the physics step. It also plays step sounds by index.
 */
using Rewired;
using UnityEngine;

public class PlayerWalk : BasePlayerFormComponent, IActorControlComponent
{
	public bool DoPhysicsUpdate()
	{
		// Airborne forms are left alone; grounded forms that can't move are marked not moving.
		if (this._form.IsGrounded())
		{
			if (this._form.CanMove())
			{
				this._form.SetMoving(this.ProcessHorizontalMovement());
			}
			else
			{
				this._form.SetMoving(false);
			}
		}
		// Unlike PlayerShapeshift, this always returns false.
		return false;
	}

	private bool ProcessHorizontalMovement()
	{
		float x = this._entity.GetInput().GetAxes().x;
		bool isMoving = x != 0f;
		Vector2 velocity = this._form.GetVelocity();
		// Grip scales the acceleration; e.g. a grip of 0.5 gives 150.
		float acceleration = GroundAcceleration * this._form.GetGroundGrip();
		if (isMoving)
		{
			velocity.x = PhysicsUtils.Accelerate(velocity.x, x.Sign() * acceleration, this.walkSpeed, 1f, MaxSpeedBraking);
			this._form.SetFacingRight(x > 0f, false);
		}
		this._form.SetVelocity(velocity, HitStopInteractionEnum.ApplyAfterHitStop);
		this._form.SetAnimatorVelocityX(x);
		return isMoving;
	}

	public void PlayStep(int soundPosition)
	{
		if (soundPosition >= 0 && soundPosition < this.stepSounds.Length)
		{
			this._audioManager.Play(this.stepSounds[soundPosition], base.gameObject, false, false, 1f, true, false, false, true);
		}
	}

	public int GetPriority()
	{
		return GameConstants.MovementPriority;
	}

	/// <summary>
	/// Used by ProcessHorizontalMovement for the walking acceleration and braking.
	/// </summary>
	private const float GroundAcceleration = 300f;

	private const float MaxSpeedBraking = 30f;

	[Tooltip("Walking speed.")]
	public float walkSpeed = 5f;

	public AudioClip[] stepSounds;
}
