/*
 * Draws a lightning bolt as a chain of pooled segment sprites laid end to end, adding one per
 * frame, then removes the whole bolt after lifeTime. Initialize(Vector2, bool) stores the starting
 * vector, may play the sound, and starts the coroutine. The coroutine turns that vector into a
 * Direction and randomly perturbs it before each segment. CreateSegment reads that direction and
 * advances a shared running position. The segments are kept in a list so Remove can return every
 * one before the bolt itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ElectricitySprite : PoolObject
{
	[Tooltip("Number of segments that compose this lightning.")]
	public int numSegments;
	[Tooltip("Chance per segment that it will turn instead of moving forward.")]
	public float turnChance = 0.5f;
	public int maxTurn = 1;
	public float segmentDistance = 1;
	public ElectricitySpriteSegment segmentPrefab;
	[Tooltip("If greater than 0, lightning will start this distance from the originating point, in the direction of the first segment.")]
	public float initialExcentricity;
	public float lifeTime;
	public bool durationInRealTime;
	public AudioClip sound;
	public float volumeFactor = 1;

	private AudioManager _audioManager;
	private PoolManager _poolManager;

	protected List<ElectricitySpriteSegment> _segments = new List<ElectricitySpriteSegment>();
	protected Direction _direction;
	protected Vector2 _directionVector;
	protected Vector2 _segmentPosition;

	/// <summary>
	/// Every bolt pops up to numSegments segments from the pool it is preloaded into, so the
	/// segment prefab is preloaded alongside it.
	/// </summary>
	protected override void Preload (PoolManager pool, int instances = -1) {
		base.Preload(pool, instances);
		segmentPrefab.EnsurePreloaded(pool, GameConstants.LargePreloadAmount);
	}

	protected override void Initialize () {
		base.Initialize();
		// Cache
		_audioManager = Managers.Audio;
		_poolManager = Managers.Pool;
	}

	public void Initialize (Vector2 unaryVector, bool playSound=true) {
		// This must be stored before the coroutine starts, because the coroutine reads it for both
		// the first direction and the starting offset.
		_directionVector = unaryVector;
		if (playSound) { _audioManager.Play(sound, gameObject, false, false, volumeFactor); }
		StartCoroutine(LightningCoroutine());
	}

	private IEnumerator LightningCoroutine () {
		_direction = DirectionUtils.VectorToEnum(_directionVector, true);
		_direction = GetNextDirection();

		_segments.Clear();
		// The start is pushed initialExcentricity along the original vector and mirrored when the
		// bolt faces left; with 0 it starts at the transform position.
		_segmentPosition = (Vector2) (transform.position + (((Vector3) _directionVector * initialExcentricity).FlipIfNeeded(!IsFacingRight())));
		// ShouldStop lets subclasses cut the bolt short, and segments made so far stay until
		// Remove. One segment is added per frame, so 10 segments take about 10 frames to draw.
		for (int i = 0; i < numSegments && !ShouldStop(); i++) {
			_segments.Add(CreateSegment());
			_direction = GetNextDirection();
			yield return new WaitForEndOfFrame();
		}
		if (durationInRealTime) {
			yield return new WaitForSecondsRealtime(lifeTime);
		} else {
			yield return new WaitForSeconds(lifeTime);
		}
		Remove(RemoveReasonEnum.TimeOut);
	}

	protected virtual bool ShouldStop () {
		return false;
	}

	private ElectricitySpriteSegment CreateSegment () {
		_directionVector = DirectionUtils.EnumToUnaryVector(_direction);
		ElectricitySpriteSegment segment = _poolManager.PopFromPool<ElectricitySpriteSegment>(segmentPrefab, transform);
		// Each segment is centred half a step ahead, and then the position moves the second half.
		// Consecutive segments therefore meet end to end: with segmentDistance 1 heading right
		// from x=0, the first sits at 0.5 and the next starts from 1.
		_segmentPosition += _directionVector * segmentDistance * 0.5f;
		segment.SetPosition(_segmentPosition);
		segment.SetOrientation(_directionVector);
		_segmentPosition += _directionVector * segmentDistance * 0.5f;
		return segment;
	}

	public override void Remove (RemoveReasonEnum reason) {
		for (int i = 0; i < _segments.Count; i++) {
			_segments[i].Remove(reason);
		}
		_segments.Clear();
		base.Remove(reason);
	}

	protected virtual Direction GetNextDirection () {
		int turn = 0;
		if (Random.value < turnChance) {
			// The magnitude runs from 1 to maxTurn because the integer Random.Range excludes its
			// upper bound, so maxTurn 2 gives 1 or 2. The sign comes from RandomUtils.Sign, and a
			// failed turnChance roll leaves turn at 0.
			turn = RandomUtils.Sign() * Random.Range(1, maxTurn + 1);
		}
		return DirectionUtils.TurnDirection(_direction, turn);
	}
}
