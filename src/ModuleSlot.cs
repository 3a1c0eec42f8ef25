/*
 * Serializable record of where a module sits, what kind of module that place accepts, and the
 * module's remaining cooldown, which ActiveModule reads and writes. SetModule and Swap apply the
 * fit rules in CanFit and leave slots unchanged on failure, and Swap rolls back its first move if
 * the second fails. The remaining methods derive UI data from the location, the contents and, for
 * codex slots only, the unlock state.
 */
using System;
using UnityEngine;

[Serializable]
public class ModuleSlot
{
    public ModuleLocationEnum location;
    public ModuleSlotType type;
    /// <summary>
    /// The form used to choose per-form names, descriptions and composite icons; it defaults to
    /// FormType.None.
    /// </summary>
    public FormType characterForm;

    private ModuleEnum _module;
    /// <summary>
    /// Remaining cooldown. It moves with the module on SetModule and Swap and resets to 0 on Clear.
    /// </summary>
    private float _cooldown;

    public ModuleSlot(ModuleLocationEnum location, ModuleSlotType type, FormType characterForm = FormType.None)
    {
        this.location = location;
        this.type = type;
        this.characterForm = characterForm;
    }

    public override string ToString()
    {
        return string.Format("[ModuleLocation location = {0}, type = {1}]", location, type);
    }

    public ModuleEnum GetModule()
    {
        return _module;
    }

    /// <summary>
    /// On failure, neither the module nor the cooldown changes. A module set without a cooldown
    /// argument starts ready.
    /// </summary>
    public bool SetModule(ModuleEnum module, float cooldown = 0f)
    {
        bool success = CanFit(module);
        if (success)
        {
            _module = module;
            _cooldown = cooldown;
        }
        return success;
    }

    /// <summary>
    /// Both of the other slot's values are read first, because the first SetModule overwrites that
    /// slot.
    /// </summary>
    public bool Swap(ModuleSlot other)
    {
        bool success = false;
        ModuleEnum otherModule = other.GetModule();
        float otherCooldown = other.GetCooldown();
        // Try to fit this module on the other slot...
        if (other.SetModule(GetModule(), GetCooldown()))
        {
            // ...and if success, move the other module into this slot
            if (SetModule(otherModule, otherCooldown))
            {
                success = true;
            }
            // Else, go back to the original state
            else
            {
                // Restores the other slot. This slot was never written, so both slots end as they
                // began.
                other.SetModule(otherModule, otherCooldown);
            }
        }
        return success;
    }

    public bool IsEmpty()
    {
        return _module.IsEmpty();
    }

    public void Clear()
    {
        _module = ModuleEnum.None;
        _cooldown = 0;
    }

    /// <summary>
    /// An empty module fits anywhere. An active module fits any slot type except Passive. A passive
    /// module fits only slot types that IsActive reports as not active.
    /// </summary>
    public bool CanFit(ModuleEnum module)
    {
        bool fits = true;
        if (module.IsEmpty())
        {
            fits = true;
        }
        else if (module.IsActive())
        {
            fits = type != ModuleSlotType.Passive;
        }
        else
        {
            fits = !type.IsActive();
        }
        return fits;
    }

    public bool IsPlayerModuleSlot()
    {
        bool isPlayerSlot = false;
        switch (location)
        {
            case (ModuleLocationEnum.Player_LeftActive):
            case (ModuleLocationEnum.Player_RightActive):
            case (ModuleLocationEnum.Player_Passive):
                isPlayerSlot = true;
                break;
        }
        return isPlayerSlot;
    }

    public float GetCooldown()
    {
        return _cooldown;
    }

    public void SetCooldown(float cooldown)
    {
        _cooldown = cooldown;
    }

    /// <summary>
    /// Player slots show a border only outside stages, shop slots only when filled, and storage and
    /// sell slots always.
    /// </summary>
    public bool ShowBorder()
    {
        bool showBorder;
        switch (location)
        {
            case (ModuleLocationEnum.Shop):
                showBorder = !IsEmpty();
                break;
            case (ModuleLocationEnum.Player_LeftActive):
            case (ModuleLocationEnum.Player_RightActive):
            case (ModuleLocationEnum.Player_Passive):
                showBorder = !Managers.Scene.GetStageCategory().IsStage();
                break;
            case (ModuleLocationEnum.Storage):
            case (ModuleLocationEnum.Sell):
                showBorder = true;
                break;
            default:
                showBorder = false;
                break;
        }
        return showBorder; 
    }

    /// <summary>
    /// A filled slot shows its per-form name, or a masked placeholder when locked. An empty slot
    /// shows a title only for player and storage locations and an empty string elsewhere.
    /// </summary>
    public string GetName()
    {
        string name = string.Empty;
        if (!_module.IsEmpty())
        {
            if (GetUnlockState() == UnlockStateEnum.Locked)
            {
                name = "[disable]???[/disable]";
            }
            else
            {
                name = ModuleStrings.GetModuleName(_module, characterForm);
            }
        }
        else {
            switch (location)
            {
                case (ModuleLocationEnum.Player_LeftActive):
                case (ModuleLocationEnum.Player_RightActive):
                    name = ModuleStrings.EmptySlotTitle_PlayerActive;
                    break;
                case (ModuleLocationEnum.Player_Passive):
                    name = ModuleStrings.EmptySlotTitle_PlayerPassive;
                    break;
                case (ModuleLocationEnum.Storage):
                    name = ModuleStrings.Storage;
                    break;
            }
        }
        return name;
    }

    /// <summary>
    /// Only Unlocked_Seen reveals the module's real description; other unlock states get fixed
    /// texts, and empty slots get a text based on location.
    /// </summary>
    public string GetDescription()
    {
        string description = string.Empty;
        if (_module.IsEmpty())
        {
            switch (location)
            {
                case (ModuleLocationEnum.Shop):
                case (ModuleLocationEnum.Unlocks):
                    description = MenuStrings.SoldOut;
                    break;
                case (ModuleLocationEnum.Storage):
                    description = ModuleStrings.EmptySlotDescription_Storage;
                    break;
                case (ModuleLocationEnum.Player_LeftActive):
                case (ModuleLocationEnum.Player_RightActive):
                    description = ModuleStrings.EmptySlotDescription_PlayerActive;
                    break;
                case (ModuleLocationEnum.Player_Passive):
                    description = ModuleStrings.EmptySlotDescription_PlayerPassive;
                    break;
            }
        }
        else {
            UnlockStateEnum state = GetUnlockState();
            switch (state)
            {
                case (UnlockStateEnum.Locked):
                    description = ModuleStrings.LockedModuleDescription;
                    break;
                case (UnlockStateEnum.Unlocked_Unseen):
                    description = ModuleStrings.UnseenModuleDescription;
                    break;
                case (UnlockStateEnum.Unlocked_Seen):
                    description = ModuleStrings.GetModuleDescription(_module, characterForm);
                    break;
            }
        }
        return description;
    }

    /// <summary>
    /// Only codex slots look up the real unlock state. Every other location reports Unlocked_Seen,
    /// so masking appears only in the codex.
    /// </summary>
    public UnlockStateEnum GetUnlockState()
    {
        UnlockStateEnum state = UnlockStateEnum.Unlocked_Seen;
        if (location == ModuleLocationEnum.Codex)
        {
            state = Managers.Module.GetModuleUnlockState(_module);
        }
        return state; 
    }
}
