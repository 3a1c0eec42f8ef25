/*
 * Records an actor's recent past in a ring of 100 snapshots, one every 0.1 s, and can play it back
 * in reverse. Update advances the ring and overwrites the oldest entry, except while the entity is
 * rewinding. RewindCoroutine walks backward from the newest entry, restoring each one and marking
 * it spent until it reaches an invalid one. GetSnapshot and GetPastSnapshot look up past entries
 * by step count, and Clear invalidates the whole ring.
 */
using System.Collections;
using UnityEngine;

public class EntityHistory
{
	public EntityHistory(ActorEntity entity)
	{
		this._entity = entity;
		// One snapshot object per slot; TakeSnapshot refills these in place rather than allocating
		// new ones.
		for (int i = 0; i < SnapshotCount; i++)
		{
			this._snapshots[i] = new EntitySnapshot(this._entity);
		}
		this._effectsManager = Managers.Effects;
	}

	public void Update()
	{
		if (Time.time > this._nextSnapshotTime && !this._entity.IsState(PhysicalStateEnum.Rewinding))
		{
			// The index wraps around the ring, so after 99 the next write goes to 0.
			this._currentSnapshotIndex = (this._currentSnapshotIndex + 1).Loop(SnapshotCount);
			this._snapshots[this._currentSnapshotIndex].TakeSnapshot();
			this._nextSnapshotTime = Time.time + SnapshotInterval;
		}
	}

	public IEnumerator RewindCoroutine()
	{
		// The Rewinding state keeps Update from recording while snapshots are being consumed.
		this._entity.SetState(PhysicalStateEnum.Rewinding, true);
		int preRewindHealth = this._entity.GetHealth();
		EntitySnapshot snapshot = null;
		int ordinal = 0;
		SpriteRenderer entityRenderer = this._entity.GetActiveForm().GetSpriteRenderer();
		// RestoreSnapshot clears valid, so each entry plays once and the loop stops at the first
		// empty or already played slot, after at most 100 steps.
		while (this._snapshots[this._currentSnapshotIndex].valid)
		{
			snapshot = this._snapshots[this._currentSnapshotIndex];
			int currentOrdinal = ordinal;
			ordinal = currentOrdinal + 1;
			// The ordinal runs 0, -1, -2 and so on as the afterimage z offset.
			snapshot.RestoreSnapshot(this._effectsManager, entityRenderer, -currentOrdinal);
			// Playback takes one snapshot every 1/60 s against 0.1 s when recording, so it runs
			// about six times faster.
			yield return new WaitForSeconds(RewindingSnapshotInterval);
			this._currentSnapshotIndex = (this._currentSnapshotIndex - 1).Loop(SnapshotCount);
		}
		if (snapshot != null)
		{
			snapshot.RestoreFinalSnapshot();
		}
		this._entity.SetState(PhysicalStateEnum.Rewinding, false);
		this._entity.GetActiveForm().UpdateGroundedAnimationState();
		this._entity.SetVelocity(Vector2.zero, HitStopInteractionEnum.ApplyAfterHitStop);
		// The achievement fires only if health ended higher than it was before the rewind.
		if (preRewindHealth < this._entity.GetHealth())
		{
			Managers.Achievements.OnAchievement(AchievementEnum.HealByRewinding);
		}
	}

	public EntitySnapshot GetSnapshot(float howFarBack)
	{
		EntitySnapshot entitySnapshot = null;
		// The step count is howFarBack / 0.1, truncated and capped to 1..99, then searched toward
		// newer entries until a valid one is found. E.g. 0.35 s tries 3, 2, 1, then 0. The result
		// is null if none is valid.
		for (int stepsBack = ((int)(howFarBack / SnapshotInterval)).Cap(1, SnapshotCount - 1); stepsBack >= 0; stepsBack--)
		{
			EntitySnapshot pastSnapshot = this.GetPastSnapshot(stepsBack);
			if (pastSnapshot.valid)
			{
				entitySnapshot = pastSnapshot;
				break;
			}
		}
		return entitySnapshot;
	}

	public EntitySnapshot GetPastSnapshot(int numSnapshotsBack)
	{
		// Negative indices wrap; e.g. current 2 and 5 steps back give 97.
		int index = this._currentSnapshotIndex - numSnapshotsBack;
		index = index.Loop(SnapshotCount);
		return this._snapshots[index];
	}

	public void Clear()
	{
		// With the index at 0, the next Update writes slot 1.
		this._currentSnapshotIndex = 0;
		for (int i = 0; i < this._snapshots.Length; i++)
		{
			this._snapshots[i].valid = false;
		}
	}

	private const float MaxRewindTime = 10f;

	private const float SnapshotInterval = 0.1f;

	private const float RewindingSnapshotInterval = 0.016666668f;

	private const int SnapshotCount = 100;

	private EffectsManager _effectsManager;

	private ActorEntity _entity;

	private EntitySnapshot[] _snapshots = new EntitySnapshot[SnapshotCount];

	private int _currentSnapshotIndex;

	private float _nextSnapshotTime;
}
