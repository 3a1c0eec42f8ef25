/*
 * Death sequence that ends in an optional damaging explosion followed by a fan of gibs. Initialize
 * pops one gib per gib prefab, gives each the form's material and parents it next to the entity;
 * ExplodeCoroutine then spawns the explosion, waits out its post-explosion delay, and activates
 * and launches the gibs. Explosion damage is credited to the Players faction source set in
 * StartDeath, so StartDeath has to run before ExplodeCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseExplosiveDeathSequence : BaseDeathSequence
{
	private const float GibSpeed = 12f;

	private const float WaterGibSpeedDamping = 0.4f;

	private const float GibAnglePerGib = 10f;

	private const float MaxGibAngle = 50f;

	[Tooltip("Destroyed pieces of the actor.")]
	public Gib[] gibPrefabs;

	private List<Gib> _gibs = new List<Gib>();

	protected PoolManager _objectPool;

	protected Form _form;

	protected ActorEntity _entity;

	protected IDamageSource _damageSource;

	protected override void Preload(PoolManager pool, int instances = -1)
	{
		base.Preload(pool, instances);
		for (int i = 0; i < gibPrefabs.Length; i++)
		{
			gibPrefabs[i].EnsurePreloaded(pool, instances);
		}
	}

	protected override void Initialize()
	{
		base.Initialize();
		_form = GetComponent<Form>();
		_entity = _form.GetEntity();
		_objectPool = Managers.Pool;
		for (int i = 0; i < gibPrefabs.Length; i++)
		{
			_gibs.Add(Managers.Pool.PopFromPool<Gib>(gibPrefabs[i], null, false, true));
			_gibs[i].SetMaterial(_form.GetMaterial());
			_gibs[i].transform.SetParent(_form.GetEntity().transform.parent, worldPositionStays: false);
		}
	}

	protected override void StartDeath(Vector2 knockbackVelocity)
	{
		base.StartDeath(knockbackVelocity);
		_damageSource = DamageUtils.GetFactionSource(FactionEnum.Players);
		AnimateDeath();
	}

	protected IEnumerator ExplodeCoroutine(Explosion explosionPrefab, ActualDamage explosionDamage, Vector2 position)
	{
		if (explosionPrefab != null)
		{
			Explosion explosion = _objectPool.PopFromPool<Explosion>(explosionPrefab, null, true, true);
			if (explosion != null)
			{
				explosion.SetDamage(explosionDamage, _damageSource);
				explosion.SetFromDeath(fromDeath: true);
				explosion.Init(position);
			}
			// The wait happens whenever a prefab is given, even if the pool returned no explosion.
			yield return new WaitForSeconds(explosionPrefab.postExplosionDelay);
		}
		bool isFacingRight = _form.IsFacingRight();
		for (int j = 0; j < _gibs.Count; j++)
		{
			// Gibs start at this transform's position, not at the explosion position passed in.
			_gibs[j].SetPosition(base.transform.position);
			_gibs[j].SetFacingRight(isFacingRight, false);
			_gibs[j].SetZ(GetZ());
			_gibs[j].SetGameObjectActive(active: true);
		}
		float gibSpeed = GetGibSpeed();
		if (gibSpeed > 0f)
		{
			float angle = 0f;
			float angleStep = 0f;
			if (_gibs.Count >= 2)
			{
				float gibArcAngle = GetGibArcAngle();
				angle = 0f - gibArcAngle;
				// Angles spread evenly from minus the arc to plus the arc: 3 gibs give arc 30 and
				// step 30, so -30, 0 and 30; 6 gibs cap the arc at 50 with step 20.
				angleStep = gibArcAngle * 2f / (float)(_gibs.Count - 1);
			}
			for (int i = 0; i < _gibs.Count; i++)
			{
				// The angle is flipped when the form faces left.
				_gibs[i].SetVelocity(gibSpeed * DirectionUtils.AngleToUnaryVector(angle.FlipIfNeeded(!isFacingRight)), HitStopInteractionEnum.ApplyAfterHitStop);
				angle += angleStep;
			}
		}
	}

	protected IEnumerator ExplodeCoroutine(Explosion explosionPrefab, ActualDamage explosionDamage)
	{
		yield return ExplodeCoroutine(explosionPrefab, explosionDamage, _form.GetCenter());
	}

	private float GetGibSpeed()
	{
		float speed = 0f;
		// A single gib prefab gets speed 0, so that gib is activated but not launched.
		if (gibPrefabs.Length > 1)
		{
			speed = GibSpeed;
			// At submersion 1 the speed is 12 × (1 - 0.4) = 7.2.
			speed *= 1f - WaterGibSpeedDamping * _form.GetSubmersion();
		}
		return speed;
	}

	private float GetGibArcAngle()
	{
		return Mathf.Min(GibAnglePerGib * (float)gibPrefabs.Length, MaxGibAngle);
	}
}
