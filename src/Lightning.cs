/*
 * A projectile made of pooled segments laid along a random walk. ShootFrom fetches the materials
 * and starts LightningCoroutine, which waits for the end of the frame and builds numSegments
 * disabled segments, spaced segmentDistance apart and turning wherever GetNextDirection chooses.
 * LifetimeCoroutine then plays a flashing warning for non-player lightning, enables the segments
 * one by one, and keeps them active for lifeTime. After that it disables them in the same
 * staggered way and removes the lightning, which also removes every segment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class Lightning : BaseProjectile {
	/// <summary>
	/// The warning is split into three phases whose blink period shrinks from MaxWarningPeriod to
	/// MinWarningPeriod.
	/// </summary>
	private const int WarningSubdivisions = 3;
	private const float MinWarningPeriod = 0.1f;
	private const float MaxWarningPeriod = 0.3f;

	public Action activeEvent;

	[Header("Activation")]
	[Tooltip("Sound that the lightning makes.")]
	public AudioClip activeSound;
	[Tooltip("Volume of the sound that the lightning makes. 1 = default.")]
	public float activeSoundVolumeFactor = 1f;
	[Tooltip("If greater than 0, lightning will start this distance from the originating point, in " +
	         "the direction of the first segment.")]
	public float initialExcentricity;

	[Header("Segments")]
	[Tooltip("Segment that makes up the lightning.")]
	public OrientedProjectileSegment segmentPrefab;
	[Tooltip("Number of segments that compose this lightning.")]
	public int numSegments;
	[Tooltip("Distance between consecutive segments.")]
	public float segmentDistance = 1f;
	[Tooltip("Only ever turn on segments that are within the camera bounds.")]
	public bool onlyTurnOnScreen;
	
	[Header("Turning")]
	[Tooltip("Chance per segment that the lightning will turn instead of moving forward.")]
	public float turnChance = 0.5f;
	[Tooltip("Maximum 45 degree turns the lightning can turn per segment.")]
	public int maxTurn = 1;

	[Header("Timing")]
	[Tooltip("Length of time (if any) that the warning remains visible, before the lightning proper.")]
	public DiffFloat warningTime;
	[Tooltip("Time between consecutive segments.")]
	public float segmentDelay = 0.01f;
	[Tooltip("Length of time that the lightning remains active and visible.")]
	public float lifeTime;

	private AudioManager _audioManager;

	private List<OrientedProjectileSegment> _segments = new List<OrientedProjectileSegment>();
	private Material _material;
	private Material _warningMaterial;
	
	protected int _remainingSegments;
	protected Vector2 _segmentPosition;
	protected Direction _direction;
	private Vector2 _directionVector;
	
	protected override void Preload(PoolManager pool, int instances = -1) {
		base.Preload(pool, instances);
		segmentPrefab.EnsurePreloaded(pool, GameConstants.LargePreloadAmount);
	}

	protected override void Initialize() {
		base.Initialize();
		_audioManager = Managers.Audio;
		// The default material is read from the segment prefab's sprite, because the segments are
		// what gets drawn.
		_defaultMaterial = segmentPrefab.GetComponentInChildren<SpriteRenderer>().sharedMaterial;
	}

	public override void OnPop(bool isNew) {
		base.OnPop(isNew);
		_remainingSegments = numSegments;
	}

	/// <summary>
	/// Bounds are empty: InitializeBounds does nothing, and GetBounds returns a zero box.
	/// </summary>
	protected override void InitializeBounds() {}

	public override Bounds GetBounds() {
		return new Bounds();
	}
	
	public override void ShootFrom(BaseGun gun, Vector2 unaryVector) {
		base.ShootFrom(gun, unaryVector);

		_directionVector = unaryVector;
		_material = Managers.Projectile.GetLightningMaterial(this);
		_warningMaterial = Managers.Projectile.GetLightningWarningMaterial();
		StartCoroutine(LightningCoroutine());
	}

	protected virtual IEnumerator LightningCoroutine() {
		yield return new WaitForEndOfFrame();
		
		// The shot vector is converted to a Direction using the gun's facing, and the first
		// segment may already turn.
		_direction = DirectionUtils.VectorToEnum(_directionVector, _gun.IsFacingRight());
		_direction = GetNextDirection();

		_segments.Clear();
		// The start is offset along the original shot vector, not along the possibly turned first
		// direction.
		_segmentPosition = (Vector2) transform.position + (_directionVector * initialExcentricity);
		while (KeepCreatingSegments()) {
			OrientedProjectileSegment segment = CreateSegment();
			_segments.Add(segment);
			_direction = GetNextDirection();
			_remainingSegments--;
		}

		yield return LifetimeCoroutine();
	}

	protected virtual bool KeepCreatingSegments() {
		return _remainingSegments > 0;
	}

	protected virtual OrientedProjectileSegment CreateSegment() {
		_directionVector = DirectionUtils.EnumToUnaryVector(_direction);
		var segment = Managers.Pool.PopFromPool(segmentPrefab, transform);
		segment.baseDamage = baseDamage;
		segment.ShootFrom(_gun, _directionVector);
		// A half step before and after placement centres each segment in its stretch: with
		// segmentDistance 1, no excentricity and no turns, segments sit at 0.5, 1.5 and 2.5 from
		// the origin.
		_segmentPosition += _directionVector * (segmentDistance * 0.5f);
		
		segment.SetPosition(_segmentPosition);
		_segmentPosition += _directionVector * (segmentDistance * 0.5f);
		
		segment.SetMaterials(_material, _warningMaterial);
		// Segments start disabled so that they only become functional in LifetimeCoroutine.
		segment.SetEnabled(false);
		return segment;
	}

	protected IEnumerator LifetimeCoroutine() {
		if (warningTime > 0 && GetFaction() != FactionEnum.Players) {
			for (int i = 0; i < WarningSubdivisions; ++i) {
				// Each phase lasts warningTime / 3; the blink period is 0.3 for i = 0, 0.2 for i =
				// 1 and 0.1 for i = 2.
				yield return WarningCoroutine((float) warningTime / WarningSubdivisions, 
					Mathf.Lerp(MaxWarningPeriod, MinWarningPeriod, i * 1f / (WarningSubdivisions - 1)));
			}
		}

		activeEvent?.Invoke();

		// Lightning segments only get functional once the warning time elapses.
		StartCoroutine(ForAllSegmentsDelayed(x => x.SetEnabled(true)));
		_audioManager.Play(activeSound, gameObject, false, false, activeSoundVolumeFactor, true, false, false, true);
		
		yield return new WaitForSeconds(lifeTime);

		StartCoroutine(ForAllSegmentsDelayed(x => x.SetEnabled(false)));
		Remove(RemoveReasonEnum.TimeOut);
	}

	private IEnumerator ForAllSegmentsDelayed(Action<OrientedProjectileSegment> action) {
		WaitForSeconds wait = null;
		// With a segmentDelay of zero or less, the action reaches every segment within one frame.
		if (segmentDelay > 0) {
			wait = new WaitForSeconds(segmentDelay);
		}

		for (int i = 0; i < _segments.Count; ++i) {
			action(_segments[i]);
			if (wait != null) {
				yield return wait;
			}
		}
	}
	
	private IEnumerator WarningCoroutine(float warningTime, float warningInterval) {
		float endTime = Time.time + warningTime;
		WaitForEndOfFrame waitFrame = new WaitForEndOfFrame();

		while (Time.time < endTime) {
			float alpha = MathUtils.TriangleWave(Time.time, warningInterval);
			
			// A new staggered pass starts every frame, so when segmentDelay is above zero, later
			// segments receive each alpha a few frames behind the first.
			StartCoroutine(ForAllSegmentsDelayed(x => x.SetWarningAlpha(alpha)));

			yield return waitFrame;
		}
	}

	public override void Remove(RemoveReasonEnum reason) {
		for (int i = 0; i < _segments.Count; ++i) {
			_segments[i].Remove(reason);
		}
		_segments.Clear();
		
		base.Remove(reason);
	}

	protected virtual Direction GetNextDirection() {
		var direction = _direction;
		// With onlyTurnOnScreen set, the path goes straight while the current segment position
		// lies outside the camera bounds.
		if (Random.value < turnChance && (!onlyTurnOnScreen || IsSegmentOnScreen())) {
			// The turn has a random sign and a size from 1 to maxTurn, so maxTurn 1 gives a turn
			// of +1 or -1.
			int turn = RandomUtils.Sign() * Random.Range(1, maxTurn + 1);
			direction = DirectionUtils.TurnDirection(_direction, turn);
		}
		return direction;
	}

	public override Vector2 GetCenter() {
		// The midpoint of the first and last segment centres; before any segment exists, the base
		// centre is used.
		return _segments.Count > 0 
			? (_segments[0].GetCenter() + _segments[^1].GetCenter()) * 0.5f 
			: base.GetCenter();
	}

	public override bool SetFacingRight(bool facingRight, bool immediate = false) {
		// Lightning is always perfectly horizontal or vertical, so it has no facing direction.
		return false;
	}

	protected bool IsSegmentOnScreen() {
		return _cameraManager.GetCameraBounds().Contains(_segmentPosition);
	}
}
