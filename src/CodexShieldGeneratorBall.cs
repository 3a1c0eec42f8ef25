/*
 * A pooled ball that fires a burst of lightning sprites along the line from its grandparent
 * transform to itself, and can cancel the burst. Shoot starts a coroutine that triggers the shoot
 * animation, waits preShootDelay in real time, then spawns lightnings sprites interShootDelay
 * apart and records each one in a list. StopShooting stops that coroutine, removes the recorded
 * sprites that are still active and triggers the cooldown animation. It also runs on every enable,
 * so a reused instance starts clean.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CodexShieldGeneratorBall : PoolObject {

	public int lightnings = 3;
	public float preShootDelay = 0.5f;
	public float interShootDelay = 0.1f;

	public ElectricitySprite electricitySpritePrefab;

	private Animator _animator;
	private Coroutine _shootCoroutine;
	private List<ElectricitySprite> _lightnings = new List<ElectricitySprite>();

	protected override void Initialize() {
		base.Initialize();
		_animator = this.GetComponent<Animator>();

		transform.ResetScale();
	}

	private void OnEnable() {
		StopShooting();
	}

	public void Shoot() {
		_shootCoroutine = StartCoroutine(ShootCoroutine());
	}

	private IEnumerator ShootCoroutine() {
		_lightnings.Clear();
		
		_animator.SetTrigger(AnimatorConstants.Shoot);
		yield return new WaitForSecondsRealtime(preShootDelay);

		// All sprites in a burst share this direction. It is mirrored when the ball does not face
		// right and truncated to whole degrees.
		Vector2 dir = GetPosition() - (Vector2)transform.parent.parent.position;
		dir = dir.FlipIfNeeded(!IsFacingRight());
		int angle = (int)DirectionUtils.VectorToAngle360(dir);
		
		// A single wait object is reused for every gap in the loop.
		WaitForSecondsRealtime interShootWait = new WaitForSecondsRealtime(interShootDelay);
		for (int i = 0; i < lightnings; i++) {
			ElectricitySprite lightning = Managers.Pool.PopFromPool(electricitySpritePrefab, transform, true, true);
			lightning.SetPosition(transform.position);
			lightning.Initialize(DirectionUtils.AngleToUnaryVector(angle), false);

			_lightnings.Add(lightning);

			yield return interShootWait;
		}
		
		// Clearing the handle tells StopShooting that no burst is running.
		_shootCoroutine = null;
	}

	public void StopShooting() {
		if (_shootCoroutine != null) {
			StopCoroutine(_shootCoroutine);
			_shootCoroutine = null;
		}
		for (int i = 0; i < _lightnings.Count; i++) {
			if (ObjectUtils.IsActive(_lightnings[i])) {
				_lightnings[i].Remove(RemoveReasonEnum.TimeOut);		// We don't use a death effect here on purpose
			}
		}
		_lightnings.Clear();

		_animator.SetTrigger(AnimatorConstants.Cooldown);
	}
}
