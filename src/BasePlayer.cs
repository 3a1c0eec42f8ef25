/*
 * Holds the player logic shared by all player kinds: binding a slot to its PlayerState, input,
 * attack limiter and UI, and keeping health and ultimate charge in that state with the UI in step.
 * SetPlayerSlot is the entry point; until it runs, _playerState and _ui are unset, so most getters
 * and setters need a Spawn first. Health changes go through SetHealth, which caps the value at max
 * health and refreshes the lifebar. Ultimate changes go through SetUltimateCharge, which clamps or
 * zeroes the value and refreshes the bar. Remove raises onRemoving, releases the UI and destroys
 * the GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class BasePlayer : Preloadable
{
	/// <summary>
	/// Raised at the start of Remove, while the UI and GameObject still exist.
	/// </summary>
	public event BasePlayer.RemovingDelegate onRemoving;

	protected abstract PlayerUIType GetUiType();

	protected override void Initialize()
	{
		base.Initialize();
		this._gameState = Managers.GameState;
		this._playersManager = Managers.Players;
		this._gameFlowManager = Managers.GameFlow;
		this._debugManager = Managers.Debug;
		this._sceneManager = Managers.Scene;
	}

	public virtual void Spawn(int playerSlot, SpawnCauseEnum source, int activeFormIndex = 0)
	{
		this.SetPlayerSlot(playerSlot);
		// The base spawn takes the slot-spread x and keeps the y from the current position.
		this.SetPosition(this.GetPlayerSpawnPosition(this._playerSlot));
		this.SetGameObjectActive(true);
	}

	protected virtual void SetPlayerSlot(int playerSlot)
	{
		// The state is fetched before the info, input and attack limiter, since all three are
		// built from it. The slot's UI is set up last and linked back to this player.
		base.EnsureInitialized();
		this._playerSlot = playerSlot;
		this._playerState = Managers.GameState.GetPlayerState(this._playerSlot);
		this.InitializePlayerInfo(this._playerState);
		this.SetInputMethod(this._playerState.inputMethod);
		this._attackLimiter = this.CreateAttackLimiter(this._playerState);
		this._ui = Managers.Canvas.GetPlayerUI(this._playerSlot);
		this._ui.OnPop(this.GetUiType());
		this._ui.SetPlayer(this);
	}

	/// <summary>
	/// Needs _ui, _playerInfo and _attackLimiter, so SetPlayerSlot must have run before Start.
	/// </summary>
	protected virtual void Start()
	{
		this.UpdateHealthUI(true);
		this.UpdateUltimateUI(true);
		this._attackLimiter.UpdateUI();
	}

	private void InitializePlayerInfo(PlayerState playerState)
	{
		this._playerInfo = Managers.PlayerInfo.GetPlayerInfo(playerState);
	}

	public virtual Vector2 GetPlayerSpawnPosition(int playerSlot)
	{
		Vector2 position = this.GetPosition();
		// x comes from the distributed offset over the highest slot in use and the manager's
		// spacing; y is kept from GetPosition.
		position.x = MathUtils.GetDistributedOffset(playerSlot, this._gameState.GetHighestPlayerSlotInUse(), Managers.Players.playerSpawnXDistance);
		return position;
	}

	protected bool ShouldDeliverViaCapsule(SpawnCauseEnum source)
	{
		base.EnsureInitialized();
		// Capsule delivery needs the state flag set and the SkipCapsuleDelivery debug flag off.
		return !Managers.Debug.GetFlag(DebugFlagEnum.SkipCapsuleDelivery) && this._playerState.deliverViaCapsule;
	}

	public PlayerInput GetInput()
	{
		// This only logs; the null input is still returned.
		if (this._input == null)
		{
			Log.Err("Player input retrieved too early, it's still null.");
		}
		return this._input;
	}

	public void SetInputMethod(InputMethodEnum method)
	{
		// The choice is stored in the state first so the saved method and the fetched input always
		// match.
		this._playerState.inputMethod = method;
		this._input = Managers.Input.GetInput(this._playerState.inputMethod);
	}

	public InputMethodEnum GetInputMethod()
	{
		return this._playerState.inputMethod;
	}

	public PlayerState GetState()
	{
		base.EnsureInitialized();
		return this._playerState;
	}

	public void AdjustIncomingDamage(ActualDamage damage)
	{
		// Rounds the default damage through CeilToStep with the heart-fragment size before the
		// damage is applied.
		damage.defaultDamage = damage.defaultDamage.CeilToStep(DamageConstants.HealthPerHeartFragment);
	}

	public FactionEnum GetFaction()
	{
		return FactionEnum.Players;
	}

	public PlayerInfo GetInfo()
	{
		return this._playerInfo;
	}

	public int GetMaxHealth()
	{
		return this._playerState.GetMaxHealth();
	}

	public bool IsAtMaxHealth()
	{
		// Reads the stored health, so unlike GetHealth it ignores the InfiniteHealth flag.
		return this._playerState.health >= this.GetMaxHealth();
	}

	public void AddExtraHeart(bool full)
	{
		// GetState is used here so that initialization is ensured. A full extra heart also heals
		// one heart's worth, and the lifebar is rebuilt with reset so the new heart slot appears.
		this.GetState().extraHearts++;
		if (full)
		{
			this.RestoreHealth(DamageConstants.HealthPerHeart);
		}
		this.UpdateHealthUI(true);
		this._ui.Refresh();
	}

	private void UpdateHealthUI(bool reset = false)
	{
		PlayerInfo info = this.GetInfo();
		// Nothing is drawn without PlayerInfo. A reset rebuilds the hearts from the info's prefab
		// and the state's max hearts before the health is shown.
		if (info != null)
		{
			if (reset)
			{
				this._ui.lifebar.InitializeHearts(info.heartPrefab, this._playerState.GetMaxHearts());
			}
			this._ui.lifebar.UpdateHealth(this._playerState.health);
		}
	}

	public int GetHealth()
	{
		// With InfiniteHealth on, callers always see full health even though the stored value can
		// still change.
		if (this._debugManager.GetFlag(DebugFlagEnum.InfiniteHealth))
		{
			return this.GetMaxHealth();
		}
		return this._playerState.health;
	}

	public virtual void SetHealth(int health)
	{
		// Only the upper bound is enforced here; e.g. with a max of 12, SetHealth(15) stores 12.
		// The floor at zero is left to ReduceHealth.
		this._playerState.SetHealth(Mathf.Min(this.GetMaxHealth(), health));
		this.UpdateHealthUI(false);
	}

	public virtual void RestoreHealth(int healing)
	{
		// Adds to the stored health rather than GetHealth, so InfiniteHealth does not inflate the
		// result; any excess is capped by SetHealth.
		this.SetHealth(this._playerState.health + healing);
		Log.Debug(base.name + " restored " + healing.ToString() + " health, health is now " + this.GetHealth().ToString());
	}

	public virtual void ReduceHealth(int damage, IDamageSource source)
	{
		// Subtracts from GetHealth and floors the result at 0; e.g. health 3 and damage 5 give 0.
		// With InfiniteHealth on, the damage is taken from max health.
		this.SetHealth(Mathf.Max(0, this.GetHealth() - damage));
		Log.Debug(base.name + " received " + damage.ToString() + " damage, health is now " + this.GetHealth().ToString());
	}

	public IPlayerAttackLimiter GetAttackLimiter()
	{
		base.EnsureInitialized();
		return this._attackLimiter;
	}

	protected virtual void UpdateUltimateUI(bool reset = false)
	{
		if (reset)
		{
			// The max is set only on reset; later calls just push the current charge.
			this._ui.ultimateBar.SetMaxValue(DamageConstants.MaxUltimateCharge);
		}
		this._ui.ultimateBar.SetValue(this._playerState.ultimateCharge);
	}

	protected virtual void SetUltimateCharge(float amount)
	{
		// DisableUltimate forces the charge to 0; otherwise it is capped to between 0 and
		// MaxUltimateCharge.
		if (this._debugManager.GetFlag(DebugFlagEnum.DisableUltimate))
		{
			amount = 0f;
		}
		else
		{
			amount = amount.Cap(0f, DamageConstants.MaxUltimateCharge);
		}
		this._playerState.ultimateCharge = amount;
		this.UpdateUltimateUI(false);
	}

	public bool IsUltimateCharged()
	{
		return this._playerState.ultimateCharge >= DamageConstants.MaxUltimateCharge;
	}

	public void AddUltimateCharge(float charge)
	{
		this.SetUltimateCharge(this._playerState.ultimateCharge + charge);
	}

	public void EmptyUltimateCharge()
	{
		this.SetUltimateCharge(0f);
	}

	public virtual bool IsPilot()
	{
		return false;
	}

	public virtual CalsatiaType GetPrefabCalsatiaType()
	{
		return CalsatiaType.Unknown;
	}

	public virtual PilotType GetPilotType()
	{
		return PilotType.Unknown;
	}

	public virtual void Remove(RemoveReasonEnum reason)
	{
		// Listeners run before the UI is released and the GameObject is destroyed.
		if (this.onRemoving != null)
		{
			this.onRemoving(this, reason);
		}
		if (this._ui != null)
		{
			this._ui.SetActive(false);
			// The slot's UI is hidden and unlinked from this player before destruction.
			this._ui = null;
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public virtual void InstantKill()
	{
		Log.Err("Cannot kill player of type " + base.GetType().ToString());
	}

	public virtual void DebugHurt()
	{
		// Subtracts the hotkey damage directly from the stored health, then refreshes the lifebar.
		this._playerState.health -= DamageConstants.DebugHotkeyDamage;
		this.UpdateHealthUI(false);
	}

	public virtual bool IsTrackable()
	{
		return false;
	}

	public virtual Vector2 GetTrackPosition()
	{
		// Untrackable players log an error but still return GetCenter.
		if (!this.IsTrackable())
		{
			Log.Err("Cannot track player of type " + base.GetType().ToString());
		}
		return this.GetCenter();
	}

	private IPlayerAttackLimiter CreateAttackLimiter(PlayerState playerState)
	{
		IPlayerAttackLimiter playerAttackLimiter;
		// Pilots use ammo except Ephra, who has no limit; calsatias use ammo except Nova with none
		// and Isis with heat.
		if (playerState.isPilot)
		{
			if (playerState.pilotType == PilotType.Ephra)
			{
				playerAttackLimiter = new PlayerLimiterNone();
			}
			else
			{
				playerAttackLimiter = new PlayerLimiterAmmo();
			}
		}
		else
		{
			CalsatiaType calsatiaType = playerState.calsatiaType;
			if (calsatiaType != CalsatiaType.Nova)
			{
				if (calsatiaType != CalsatiaType.Isis)
				{
					playerAttackLimiter = new PlayerLimiterAmmo();
				}
				else
				{
					playerAttackLimiter = new PlayerLimiterHeat();
				}
			}
			else
			{
				playerAttackLimiter = new PlayerLimiterNone();
			}
		}
		if (playerAttackLimiter != null)
		{
			playerAttackLimiter.SetPlayer(this);
		}
		return playerAttackLimiter;
	}

	public virtual bool OverlapsPoint(Vector2 point, float radius)
	{
		return false;
	}

	public virtual bool CanEject()
	{
		// Ejecting requires a non-pilot, a cooldown at or below zero, and the DisableEject flag
		// off.
		return !this._playerState.isPilot && this._playerState.ejectCooldown <= 0f && !this._debugManager.GetFlag(DebugFlagEnum.DisableEject);
	}

	public virtual void AddModuleCharge(int formIndex, int module, float charge)
	{
		Log.Err("AddModuleCharge called on non-action player.");
	}

	public virtual void AddEjectCharge(float charge)
	{
		Log.Err("AddEjectCharge called on non-action player.");
	}

	public Vector2 GetUltimateBarTipPosition()
	{
		return this._ui.ultimateBar.GetBarTipPosition();
	}

	public Vector2 GetHealthBarTipPosition()
	{
		return this._ui.lifebar.GetBarTipPosition();
	}

	public Vector2 GetAmmoCounterPosition(int ammoType)
	{
		return this._ui.GetAmmoCounterPosition(ammoType);
	}

	public Vector2 GetModuleDisplayPosition(int formIndex, int moduleIndex)
	{
		return this._ui.activeModulesDisplay.GetModuleDisplayPosition(formIndex, moduleIndex);
	}

	public Vector2 GetEjectDisplayPosition()
	{
		return this._ui.ejectDisplay.GetPosition();
	}

	public void OnShapeshift()
	{
		this._ui.OnShapeshift();
	}

	public virtual void GetUsedPalettes(CalsatiaType calsatia, List<int> usedPalettes)
	{
		// Only a player of the same calsatia reports its palette, so only those can clash.
		if (calsatia == this.GetState().calsatiaType)
		{
			usedPalettes.Add(this._playerState.paletteIndex);
		}
	}

	/// <summary>
	/// Stays -1 until SetPlayerSlot assigns a slot.
	/// </summary>
	private int _playerSlot = -1;

	protected GameState _gameState;

	protected BaseSceneManager _sceneManager;

	protected PlayersManager _playersManager;

	protected GameFlowManager _gameFlowManager;

	protected DebugManager _debugManager;

	protected PlayerState _playerState;

	protected PlayerUI _ui;

	protected PlayerInput _input;

	protected IPlayerAttackLimiter _attackLimiter;

	protected PlayerInfo _playerInfo;

	/// <summary>
	/// Signature for onRemoving subscribers: the player being removed and the reason.
	/// </summary>
	public delegate void RemovingDelegate(BasePlayer poolObject, RemoveReasonEnum reason);
}
