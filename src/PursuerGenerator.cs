/*
 * Fills the world bounds of the attached BoxCollider2D with a grid of pooled pursuers. Each
 * pursuer is jittered and launched away from the generator's position. SetTarget gives all of them
 * the target and starts a coroutine that raises their homing acceleration quadratically over time
 * while the target is alive. ClearPursuers removes every pursuer it created and forgets them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PursuerGenerator : SafeBehaviour {

	/// <summary>
	/// The jitter box is 5 x 5, centered on the grid point.
	/// </summary>
	private static readonly Bounds PositionRandomBounds = new Bounds(Vector2.zero, Vector2.one * 5f);

	private const float SpeedFactor = 0.7f;
	private const float HomingStep = 0.1f;
	private const float HomingExponent = 2f;
	private const float HomingFactor = 10f;

	public SimplePursuer pursuerPrefab;

	[Tooltip("Distance between pursuers.")]
	public float pursuerDistance = 1;

	private PoolManager _pool;

	private readonly List<SimplePursuer> _pursuers = new List<SimplePursuer>();
	private ITarget _target;

	private Bounds _bounds;

	protected override void Initialize() {
		base.Initialize();

		_pool = Managers.Pool;
	}

	/*! Begin pursuer generation */
	public void GeneratePursuers() {
		_bounds = GetComponent<BoxCollider2D>().GetGlobalBounds();
		// Columns run from min.x up to, but not including, max.x, and rows run from max.y down to,
		// but not including, min.y. For bounds 0..2 on both axes with distance 1, this gives x in
		// {0, 1} and y in {2, 1}: 4 pursuers.
		for (float x = _bounds.min.x; x < _bounds.max.x; x += pursuerDistance) {
			for (float y = _bounds.max.y; y > _bounds.min.y; y -= pursuerDistance) {
				CreatePursuer(new Vector2(x, y));
			}
		}
	}
	/*! Create a pursuer at position */
	private void CreatePursuer(Vector2 position) {
		SimplePursuer pursuer = _pool.PopFromPool<SimplePursuer>(pursuerPrefab, transform);
		_pursuers.Add(pursuer);

		// Set pursuer properties
		pursuer.SetPosition(position + RandomUtils.RandomPosition(PositionRandomBounds));
		// The velocity points from the generator to the unjittered grid point, at 0.7 times that
		// distance per second.
		pursuer.SetVelocity((position - GetPosition()) * SpeedFactor);
	}

	public void SetTarget(ITarget target)
	{
		_target = target;
		for (int i = 0; i < _pursuers.Count; i++) {
			_pursuers[i].SetTarget(target);
		}

		// The coroutine loops with no exit condition, updating every 0.1 s.
		StartCoroutine(HomingCoroutine());
	}
	private IEnumerator HomingCoroutine() {
		float elapsed = 0;
		while (true) {
			yield return new WaitForSeconds(HomingStep);
			elapsed += HomingStep;
			if (IsTargetAlive()) {
				// After 1 s (10 steps) the acceleration is 1² * 10 = 10; after 2 s it is 2² * 10 =
				// 40.
				float acceleration = Mathf.Pow(elapsed, HomingExponent) * HomingFactor;
				for (int i = 0; i < _pursuers.Count; i++) {
					_pursuers[i].SetHomingAcceleration(acceleration);
				}
			}
		}
	}

	public void ClearPursuers() {
		for (int i = 0; i < _pursuers.Count; i++) {
			_pursuers[i].Remove(RemoveReasonEnum.Destroyed);
		}

		_pursuers.Clear();
	}

	private bool IsTargetAlive() {
		// This relies on _target having been set by SetTarget, which is also what starts the
		// coroutine.
		return _target.IsActive() && _target.GetHealth() > 0;
	}
}
