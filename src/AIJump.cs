using UnityEngine;

public class AIJump : SafeBehaviour {
	[Tooltip("Do not jump if jump velocity would be below this, before adjusting for gravity.")]
	public Vector2 minJumpVelocity = new Vector2(0, 3);
	[Tooltip("Cap jump speed to this before adjusting for gravity.")]
	public Vector2 maxJumpVelocity = new Vector2(5, 5);
	[Tooltip("Don't jump any more often than this.")]
	public float jumpCooldown = 5;
	public AudioClip jumpSound;

	private AudioManager _audioManager;

	private float _jumpReadyTime;
	private Rigidbody2D _rigidbody;
	private AIForm _form;

	protected override void Initialize() {
		base.Initialize();
		_audioManager = Managers.Audio;
		_rigidbody = GetComponent<Rigidbody2D>();
		_form = GetComponent<AIForm>();
	}

	/// <summary>
	/// Returns true only when a jump was started; the caller then skips normal tracking for this
	/// step.
	/// </summary>
	public bool TryJump(Vector2 distanceToTarget) {
		bool canJump = _form.CanMove();
		canJump = canJump && Time.time > _jumpReadyTime;
		canJump = canJump && !_form.IsSliding();
		// We only want to jump if we can see the target (or can move towards the target but not reach it).
		if (canJump) {
			// Measures the target's x along our facing, so a target up to half a unit behind still
			// counts as seen.
			bool canSeeTarget = distanceToTarget.x.FlipIfNeeded(!_form.IsFacingRight()) > -0.5f;
			canJump = canSeeTarget;
		}

		Vector2 jumpVelocity = Vector2.zero;
		canJump = canJump && GetJumpVelocity(distanceToTarget, out jumpVelocity);

		if (canJump) {
			// Forcibly set ground release to true here, as otherwise we might accidentally not actually leave the ground.
			_form.SetGrounded(false, false, true);
			_form.SetVelocity(jumpVelocity, HitStopInteractionEnum.ApplyAfterHitStop);
			_form.SpawnJumpEffect(jumpVelocity.magnitude);

			_audioManager.Play(jumpSound, gameObject, false);
			// The cooldown starts only on a successful jump, so failed attempts never delay the
			// next one.
			_jumpReadyTime = Time.time + jumpCooldown;
		}

		return canJump;
	}

	/// <summary>
	/// Both axes start at the square root of the horizontal gap, so a gap of 9 gives (3, 3).
	/// </summary>
	private bool GetJumpVelocity(Vector2 distanceToTarget, out Vector2 jumpVelocity) {
		float distX = Mathf.Abs(distanceToTarget.x);
		jumpVelocity = Vector2.one * Mathf.Sqrt(distX);

		// Increase the y-jump speed if needed to make it over a high obstacle.
		if (distanceToTarget.y > 0) {
			// A rise of 4 asks for y = sqrt(4) * 2 = 4, used only if it beats the gap-based value.
			jumpVelocity.y = Mathf.Max(jumpVelocity.y, Mathf.Sqrt(distanceToTarget.y) * 2);
		}

		// Now check if our jump meets the minimum required velocity.
		bool jumpMeetsMinReqs = jumpVelocity.x >= minJumpVelocity.x && jumpVelocity.y >= minJumpVelocity.y;

		// Damping, capping, gravity scaling and flipping run only on jumps that pass the minimum,
		// and in this order, so the cap applies before gravity scaling.
		if (jumpMeetsMinReqs) {
			// Let the jump go a bit higher in high-resistance situations.
			jumpVelocity += jumpVelocity.normalized * _form.GetSubmersionDampRate();

			// Cap the jump velocity to our maximum velocities.
			jumpVelocity = jumpVelocity.Cap(-maxJumpVelocity, maxJumpVelocity);

			// The strength of this force is also linked to gravity, so scale this the same way.
			jumpVelocity *= _form.GetOriginalGravity();

			// Finally, flip the jump velocity as needed.
			jumpVelocity = jumpVelocity.FlipIfNeeded(distanceToTarget.x < 0);
		}

		// On false, jumpVelocity is left unscaled and unflipped and must not be used.
		return jumpMeetsMinReqs;
	}
}
