/*
 * Binds a player slot to the PlayerEntity on the same GameObject and forwards position, tracking,
 * charges, kills and removal to that entity. Initialize caches the managers and the entity. Spawn
 * sets the slot first, then either sends a delivery capsule or spawns the entity at once, and in
 * both cases asks the VictoryManager to check whether the stage has ended. The health and ultimate
 * setters let the base class update the state and UI, then refresh the entity's visual effects.
 */
using System;
using UnityEngine;

public class ActionPlayer : BasePlayer
{
	/// <summary>
	/// Preloading also preloads the sibling PlayerEntity with the same pool and instance count, so
	/// its pooled objects exist before this player spawns.
	/// </summary>
	protected override void Preload(PoolManager pool, int instances = -1)
	{
		base.Preload(pool, instances);
		base.GetComponent<PlayerEntity>().EnsurePreloaded(pool, instances);
	}

	protected override void Initialize()
	{
		base.Initialize();
		this._tutorialManager = Managers.Tutorial;
		this._victoryManager = Managers.Victory;
		this._effectsManager = Managers.Effects;
		this._entity = base.GetComponent<PlayerEntity>();
	}

	/// <summary>
	/// Starts from the base slot-spread x and shifts it by the camera's x so the player appears in
	/// the current view. It then replaces y with the scene's ground spawn height at that x. E.g. a
	/// base x of -2 with the camera at 30 gives x 28, and y becomes the ground height at 28.
	/// </summary>
	public override Vector2 GetPlayerSpawnPosition(int playerSlot)
	{
		Vector2 playerSpawnPosition = base.GetPlayerSpawnPosition(playerSlot);
		playerSpawnPosition.x += Managers.Camera.GetPosition().x;
		playerSpawnPosition.y = this._sceneManager.GetBaseSpawnHeight(MobilityType.Ground, playerSpawnPosition.x);
		return playerSpawnPosition;
	}

	/// <summary>
	/// The slot must be set before the capsule check, because ShouldDeliverViaCapsule reads the
	/// _playerState that SetPlayerSlot assigns.
	/// </summary>
	public override void Spawn(int playerSlot, SpawnCauseEnum source, int activeFormIndex = 0)
	{
		this.SetPlayerSlot(playerSlot);
		if (base.ShouldDeliverViaCapsule(source))
		{
			this.SpawnViaCapsule();
		}
		else
		{
			this.SpawnImmediate(source, activeFormIndex);
		}
		this._victoryManager.CheckStageEnded();
	}

	private void SpawnViaCapsule()
	{
		// Clearing the flag first means a later Spawn that reads this same state goes straight to
		// SpawnImmediate.
		this._playerState.deliverViaCapsule = false;
		ActionDeliveryCapsule actionDeliveryCapsule = (ActionDeliveryCapsule)this._playersManager.SpawnCapsule();
		actionDeliveryCapsule.SetContent(ActionDeliveryCapsule.CapsuleContent.Player);
		int playerSlot = this.GetState().playerSlot;
		actionDeliveryCapsule.SetPlayerSlot(playerSlot);
		Vector2 playerSpawnPosition = this.GetPlayerSpawnPosition(playerSlot);
		// The capsule deploys at the spawn x and this player is moved to the same spot; the
		// entity's own Spawn is not called on this path.
		actionDeliveryCapsule.Deploy(playerSpawnPosition.x);
		this.SetPosition(playerSpawnPosition);
	}

	private void SpawnImmediate(SpawnCauseEnum source, int activeFormIndex)
	{
		Vector2 playerSpawnPosition = this.GetPlayerSpawnPosition(this.GetState().playerSlot);
		// The form index is set before GetSpawnOffset so the offset is read with the chosen form
		// active.
		this._entity.SetActiveFormIndex(activeFormIndex);
		playerSpawnPosition += this._entity.GetSpawnOffset();
		this._entity.Spawn(playerSpawnPosition, source);
		// The UI modules and action tutorials are refreshed only after the entity has spawned.
		this._ui.UpdateModules();
		this._tutorialManager.ShowActionTutorials(this);
	}

	protected override PlayerUIType GetUiType()
	{
		return PlayerUIType.Full;
	}

	public override void SetHealth(int health)
	{
		base.SetHealth(health);
		this._entity.UpdateLowHealthEffect();
	}

	public override void RestoreHealth(int healing)
	{
		base.RestoreHealth(healing);
		// Only positive healing pops a green number; zero or negative amounts still pass through
		// the base call but show nothing.
		if (healing > 0)
		{
			this._effectsManager.PopDamageNumber(healing, this._entity.GetCenter(), Colors.LightGreen);
		}
	}

	protected override void SetUltimateCharge(float amount)
	{
		base.SetUltimateCharge(amount);
		this._entity.UpdateUltimateChargedEffect();
	}

	public override bool IsTrackable()
	{
		// A player is trackable only while a form is active and the entity is out of the Intro
		// state.
		return this._entity.GetActiveForm() != null && !this._entity.IsState(PhysicalStateEnum.Intro);
	}

	public override void InstantKill()
	{
		this._entity.InstantKill();
	}

	public override void DebugHurt()
	{
		DamageUtils.DebugHurt(this._entity);
	}

	public override Vector2 GetTrackPosition()
	{
		return this._entity.GetTrackPosition();
	}

	public override bool OverlapsPoint(Vector2 point, float radius)
	{
		// Bounds.Expand grows the size, so each side moves out by radius/2 in x and y. The huge z
		// growth keeps the point's z from ever failing the Contains test.
		Vector3 expansion = new Vector3(radius, radius, GameConstants.BigNumber);
		Bounds bounds = this._entity.GetBounds();
		bounds.Expand(expansion);
		return bounds.Contains(point);
	}

	protected override void UpdateUltimateUI(bool reset = false)
	{
		base.UpdateUltimateUI(reset);
		bool isFull = this._ui.ultimateBar.IsFull();
		this._ui.ultimateBar.AnimateAsFull(isFull);
		// The ultimate tutorial condition fires once per instance, the first time the bar reports
		// full.
		if (isFull && !this._ultimateTutorialShown)
		{
			Managers.Tutorial.OnTutorialCondition(TutorialType.Ultimate, this);
			this._ultimateTutorialShown = true;
		}
	}

	public bool IsLowHealth()
	{
		// All three conditions must hold: health above zero, at most one heart, and at most half
		// of max. E.g. with 4 health per heart and a max of 6, a health of 3 is low (3 ≤ 4 and 3 ≤
		// 3), but 4 is not (4 > 3).
		return this.GetHealth() > 0 && this.GetHealth() <= DamageConstants.HealthPerHeart && this.GetHealth() <= this.GetMaxHealth() / 2;
	}

	public override void AddModuleCharge(int formIndex, int moduleIndex, float charge)
	{
		this._entity.AddModuleCharge(formIndex, moduleIndex, charge);
	}

	public override void AddEjectCharge(float charge)
	{
		this._entity.AddEjectCharge(charge);
	}

	/// <summary>
	/// These read the component directly instead of the cached _entity.
	/// </summary>
	public override bool IsPilot()
	{
		return base.GetComponent<PlayerEntity>().IsPilot();
	}

	public override CalsatiaType GetPrefabCalsatiaType()
	{
		return base.GetComponent<PlayerEntity>().GetCalsatiaType();
	}

	public override PilotType GetPilotType()
	{
		return base.GetComponent<PlayerEntity>().GetPilotType();
	}

	public void OnPilotDied()
	{
		// Only the state flag changes; the attack limiter that SetPlayerSlot built from isPilot is
		// not rebuilt here.
		this.GetState().isPilot = false;
	}

	public PlayerEntity GetEntity()
	{
		return this._entity;
	}

	public override Vector2 GetPosition()
	{
		return this._entity.GetPosition();
	}

	public override void SetPosition(Vector2 position)
	{
		this._entity.SetPosition(position);
	}

	/// <summary>
	/// The entity is removed first; the base then raises onRemoving, hides the UI and destroys this
	/// GameObject.
	/// </summary>
	public override void Remove(RemoveReasonEnum reason)
	{
		this._entity.Remove(reason);
		base.Remove(reason);
	}

	private TutorialManager _tutorialManager;

	private VictoryManager _victoryManager;

	private EffectsManager _effectsManager;

	private PlayerEntity _entity;

	/// <summary>
	/// Set once the ultimate tutorial condition has been sent; nothing in this class resets it.
	/// </summary>
	private bool _ultimateTutorialShown;
}
