/*
 * Base for modules the player fires with a button. Each DoUpdate checks whether the module may
 * fire, may grant invulnerability, and cancels the form's current action into Activate. Remaining
 * cooldown is stored in the bound ModuleSlot rather than in the module, and every write goes
 * through SetCooldown so the slot icon is redrawn. Cooldown drains by elapsed time through
 * AdvanceCooldown or by damage dealt through AddCharge, depending on chargeByAttacking, and each
 * path does nothing in the other mode. SetSlot, SetButton and SetPlayerForm must run before
 * DoUpdate, because ShouldActivate reads the slot, button, form and grab controller.
 */
using UnityEngine;

public abstract class ActiveModule : BaseModule
{
	[Tooltip("Sound played when this module activates, if any.")]
	public AudioClip sound;

	[Tooltip("Charge that must be accrued before the module can be reused. If the module is charged by time, it's measured in seconds.")]
	public float cooldown;

    [Tooltip("If true, the module is charged by damaging enemies and structures.\nIf false, it's charged automatically as time goes by.")]
    public bool chargeByAttacking = true;

	protected AudioManager _audioManager;
	private DebugManager _debugManager;
	private BaseGrabController _grabController;

	private InputActionEnum _button;

	/// <summary>
	/// Converts attack charge into cooldown: AddCharge(100) removes 5 from the remaining cooldown.
	/// </summary>
	private const float ChargeToCooldownFactor = 0.05f;
	private const float DefaultInvulnerabilityTime = 0.5f;

	protected override void Initialize()
	{
		base.Initialize();
		_debugManager = Managers.Debug;
		_audioManager = Managers.Audio;
	}

	public void SetButton(InputActionEnum button)
	{
		_button = button;
	}

	/// <summary>
	/// Returns whether the module fired. Invulnerability starts at once, while Activate runs later,
	/// inside the coroutine that cancels the form's current action.
	/// </summary>
	public virtual bool DoUpdate()
	{
		bool activated = ShouldActivate();
		if (activated)
		{
			float invulnerabilityTime = GetInvulnerabilityTime();
			if (invulnerabilityTime > 0)
			{
				_entity.StartInvulnerability(invulnerabilityTime, 0);
			}
			StartCoroutine(_entity.GetActiveForm().CancelIntoNewActionCoroutine(Activate));
		}
		return activated;
	}

	public void AdvanceCooldown(float time)
	{
		if (!chargeByAttacking)
		{
			ReduceCooldown(time);
		}
	}

	public void ResetCooldown()
	{
		SetCooldown(0);
	}

	/// <summary>
	/// Clamps at zero and skips the write when the cooldown is already zero. For example, a
	/// remaining cooldown of 2 reduced by 5 ends at 0.
	/// </summary>
	public void ReduceCooldown(float amount)
	{
		float cooldown = _slot.GetCooldown();
		if (cooldown > 0)
		{
			cooldown = Mathf.Max(0, cooldown - amount);
			SetCooldown(cooldown);
		}
	}

	public override void SetPlayerForm(PlayerFormModuleHandler moduleHandler, PlayerForm character, int moduleIndex, bool isPassive = false)
	{
		base.SetPlayerForm(moduleHandler, character, moduleIndex, isPassive);
		_grabController = character.GetComponent<BaseGrabController>(false);
		RefreshCooldown();
	}

	protected virtual bool ShouldActivate()
	{
		// The button is dequeued last, so when an earlier check fails the && short-circuit leaves
		// the press in the queue.
		return  _playerForm.CanAct(ActionCategory.Module) &&
				!_entity.IsClung() &&
				!IsCoolingDown() &&
				(_grabController == null || !_grabController.IsGrabbing()) &&
				_entity.GetInput().DequeueButton(_button) != null;
	}

	public bool CanReceiveCharge()
	{
		return chargeByAttacking && _slot.GetCooldown() > 0;
	}

	public bool IsCoolingDown()
	{
		// With the debug flag set, the module fires whatever cooldown is stored; the stored value
		// itself is left unchanged.
		return !_debugManager.GetFlag(DebugFlagEnum.IgnoreModuleCooldown) && _slot.GetCooldown() > 0;
	}

	protected virtual void Activate()
	{
		if (sound != null)
		{
			_audioManager.Play(sound, _playerForm.gameObject);
		}
		if (_icon != null)
		{
			_icon.SetDisabled();
		}
	}

	protected virtual float GetInvulnerabilityTime()
	{
		return chargeByAttacking ? DefaultInvulnerabilityTime : 0;
	}

	protected void SetCooldown(float remainingCooldown)
	{
		_slot.SetCooldown(remainingCooldown);
		RefreshCooldown();
	}

	public void RefreshCooldown()
	{
		if (_icon != null)
		{
			_icon.SetCooldown(_slot.GetCooldown(), cooldown, chargeByAttacking);
		}
	}

	public virtual void AnimationStateChanged(AnimState oldState, AnimState newState)
	{
	}

	public void AddCharge(float charge)
	{
		if (chargeByAttacking)
		{
			ReduceCooldown(charge * ChargeToCooldownFactor);
		}
	}
}
