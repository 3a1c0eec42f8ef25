/*
 * Menu cursor that can carry a module in its own slot, located at the cursor, and shows that
 * module's icon. Removing the cursor first hands any carried module back to a free slot of the
 * player.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ModuleCursor : MenuCursor
{
    public Image moduleIcon;
    
    private ModuleSlot _pickedSlot = new ModuleSlot(ModuleLocationEnum.Cursor, ModuleSlotType.Universal, FormType.None);
    
	private ModuleManager _moduleManager;
    private ModuleMenuManager _moduleMenuManager;
    private DebugManager _debugManager;

    protected override void Initialize()
    {
        base.Initialize();

        _moduleManager = Managers.Module;
        _moduleMenuManager = Managers.ModuleMenu;
        _debugManager = Managers.Debug;

        // The icon stays hidden until Refresh finds a sprite.
        moduleIcon.enabled = false;
    }
    
    public void Refresh()
    {
        moduleIcon.sprite = _moduleManager.GetModuleIcon(_pickedSlot);
        // The image is shown only when GetModuleIcon returns a sprite.
        moduleIcon.enabled = moduleIcon.sprite != null;
    }

    public ModuleSlot GetModuleSlot()
    {
        return _pickedSlot;
    }

    public override void Remove(RemoveReasonEnum reason)
    {
        // Offloads before the base removal, while the player slot and managers are still set.
        OffloadModule();
        base.Remove(reason);
    }

    public void OffloadModule()
    {
        if (!_pickedSlot.IsEmpty())
        {
            // Asks for a free slot that matches whether the module is passive. If none is found,
            // the module is still cleared from the cursor.
            ModuleSlot slot = _moduleMenuManager.GetFreeModuleSlot(_playerSlot, _pickedSlot.GetModule().IsPassive(), out _, out _);
            if (slot != null)
                slot.SetModule(_pickedSlot.GetModule(), _pickedSlot.GetCooldown());

            _pickedSlot.Clear();
            Refresh();
        }
    }
}
