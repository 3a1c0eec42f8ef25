/*
 * Pooled base of every module. It holds the module handler, form, entity, UI icon and slot, which
 * SetSlot and SetPlayerForm bind. It also provides no-op hooks for animation events, value
 * adjustment and debuffs that subclasses override. Remove clears the form-related references when
 * the object goes back to the pool, but keeps _slot.
 */
using UnityEngine;

public abstract class BaseModule : PoolObject
{
	[Tooltip("Specific type of this module.")]
	public ModuleEnum moduleType;

	public Sprite moduleIcon;

    public Sprite largeModuleIcon;

	protected PlayerFormModuleHandler _moduleHandler;
	protected PlayerForm _playerForm;
	protected PlayerEntity _entity;
	protected ModuleIcon _icon;
	protected ModuleSlot _slot;

	public void SetSlot(ModuleSlot moduleSlot)
	{
		_slot = moduleSlot;
	}

	public virtual void SetPlayerForm(PlayerFormModuleHandler moduleHandler, PlayerForm character, int moduleIndex, bool isPassive)
	{
		_moduleHandler = moduleHandler;
		_playerForm = character;
		_entity = character.GetPlayerEntity();
		// The icon is found by the player's slot, the form's index and the module's index, with
		// passive icons kept apart through isPassive.
		_icon = Managers.Canvas.GetPlayerUI(_entity.GetPlayerState().playerSlot).GetModuleIcon(character.GetFormIndex(), moduleIndex, isPassive);
	}

	public virtual void HandleAnimationEvent(AnimationEventEnum action, AnimEventParams parameters)
	{
	}

	public virtual float AdjustValue(ModulableValueType valueType, float value)
	{
		return value;
	}

	/// <summary>
	/// By default this pops an instance of this prefab; overrides may return a different one.
	/// </summary>
	public virtual BaseModule PopFromPool(PoolManager pool, Transform parent, PlayerForm character)
	{
		return pool.PopFromPool<BaseModule>(this, parent);
	}

	public virtual void AddDebuffs(ActualDamage damage, AttackRangeType rangeType)
	{
	}

    public virtual Sprite GetModuleIcon(ModuleSlot moduleSlot, bool large)
    {
        return large ? largeModuleIcon : moduleIcon;
    }

    public override void Remove(RemoveReasonEnum reason)
    {
        base.Remove(reason);
        _moduleHandler = null;
        _playerForm = null;
        _entity = null;
        _icon = null;
    }
}
