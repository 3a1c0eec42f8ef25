/*
 * Offers purchasable unlocks in a fixed layout: three module slots, one Calsatia colour slot, one
 * shortcut slot, then Back. Any slot with nothing left to buy gets a sold-out option. Initialize
 * builds the options once. RefreshUnlocks clears and rebuilds them, lays them out again and
 * reselects the same index. TransitionFrom shows the Cores display on the canvas, and Exit calls
 * ShowUI() before returning control to the parent menu.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Special sub-menu that displays the new unlocks the player may purchase.
/// </summary>
public class UnlocksMenu : SubMenu {

    /// <summary>
    /// Module slots are always exactly this many: extra unlocks are dropped and missing ones are
    /// padded with sold-out options.
    /// </summary>
    private const int ModuleUnlockSlots = 3;

    /// <summary>
    /// Option used for displaying module unlocks.
    /// </summary>
    public ModuleOption moduleOptionPrefab;

    /// <summary>
    /// Option used for displaying non-module unlocks.
    /// </summary>
    public BaseMenuOption unlockOptionPrefab;

    /// <summary>
    /// Special option used for displaying the shortcut unlock.
    /// </summary>
    public ShortcutUnlockOption shortcutUnlockOptionPrefab;

    public CalsatiaColorUnlockOption calsatiaColorUnlockOptionPrefab;

    public TextMenuOption textOptionPrefab;

    /// <summary>
    /// Cached in Initialize before CreateOptions runs, because every option builder reads from
    /// them.
    /// </summary>
    private SaveManager _saveManager;
    private UnlocksManager _unlocksManager;

    protected override void Preload(PoolManager pool, int instances = -1) {
        base.Preload(pool, instances);
        moduleOptionPrefab.EnsurePreloaded(pool);
        unlockOptionPrefab.EnsurePreloaded(pool);
        shortcutUnlockOptionPrefab.EnsurePreloaded(pool);
        calsatiaColorUnlockOptionPrefab.EnsurePreloaded(pool);
        textOptionPrefab.EnsurePreloaded(pool);
    }

    protected override void Initialize() {
        base.Initialize();
        _saveManager = Managers.Save;
        _unlocksManager = Managers.Unlocks;
        CreateOptions();
    }

    public override void TransitionFrom(BaseMenu previousMenu) {
        base.TransitionFrom(previousMenu);

        // Runs after base.TransitionFrom has activated, refreshed and reset this menu.
        _canvasManager.ShowUI(UIDisplayEnum.Cores);
        _canvasManager.UpdateCores();
    }

    /// <summary>
    /// Refreshes the menu contents as necessary. This relocates options and fixes wrong names if necessary.
    /// </summary>
    public void RefreshUnlocks() {
        // The option count and order do not depend on what is unlocked, so the saved index points
        // at the same slot after the rebuild.
        int position = GetSelectedItemPosition();

        ClearOptions();
        CreateOptions();

        // Recalculate the menu layout.
        PositionOptions();

        // Restore the proper option for the selected item.
        SelectItem(position);
    }

    private void CreateOptions() {
        List<ModuleEnum> unlocks = _unlocksManager.GetModuleUnlocks();
        // Keeps only the first three entries; with five unlocks, entries 3 and 4 are removed.
        while (unlocks.Count > ModuleUnlockSlots) {
            unlocks.RemoveAt(ModuleUnlockSlots);
        }

        for (int i = 0; i < unlocks.Count; i++) {
            AddOption(CreateModuleUnlockOption(unlocks[i]));
        }

        // Counts _options, so this relies on the list holding only the module options at this
        // point; RefreshUnlocks ensures that with ClearOptions. With one module unlock, two
        // sold-out options are added.
        while (_options.Count < ModuleUnlockSlots) {
            AddOption(CreateSoldOutUnlockOption());
        }

        AddOption(CreateCalsatiaColorUnlockOption());
        AddOption(CreateShortcutUnlockOption());
        AddBackOption(textOptionPrefab);
    }

    private ModuleOption CreateModuleUnlockOption(ModuleEnum module) {
        UnlockModuleCommand command = new UnlockModuleCommand(this, module);
        ModuleOption moduleOption = _pool.PopFromPool(
            moduleOptionPrefab, null, true, true
        );
        moduleOption.Initialize(command, 2f);
        return moduleOption;
    }

    private BaseMenuOption CreateShortcutUnlockOption() {
        // Offers the tier after the last unlocked shortcut: a last shortcut of 3 offers tier 4. A
        // tier beyond LastWorldTier gives a sold-out option.
        int nextTier = _saveManager.GetLastWorldShortcut() + 1;
        if (nextTier > GameConstants.LastWorldTier) {
            return CreateSoldOutUnlockOption();
        }

        // The command also receives whether the player has already seen that world.
        ShortcutUnlockCommand command = new ShortcutUnlockCommand(this, nextTier, _saveManager.IsWorldSeen(nextTier));
        BaseMenuOption shortcutOption = _pool.PopFromPool(
            shortcutUnlockOptionPrefab, null, true, true
        );
        shortcutOption.Initialize(command);
        return shortcutOption;
    }

    private BaseMenuOption CreateCalsatiaColorUnlockOption() {
        BaseMenuOption calsatiaColorUnlock;
        // A false return means no palette is left to unlock, so the slot becomes sold out.
        if (_unlocksManager.GetNextUnlockPalette(
            out CalsatiaType calsatia, out int color, out int price
            )) {
            CalsatiaColorUnlockCommand command = new CalsatiaColorUnlockCommand(this, calsatia, color, price);
            CalsatiaColorUnlockOption colorOption = _pool.PopFromPool(
                calsatiaColorUnlockOptionPrefab, null, true, true
            );
            colorOption.Initialize(command, calsatia);
            calsatiaColorUnlock = colorOption;
        } else {
            calsatiaColorUnlock = CreateSoldOutUnlockOption();
        }

        return calsatiaColorUnlock;
    }

    private BaseMenuOption CreateSoldOutUnlockOption() {
        UnlockSoldOutCommand command = new UnlockSoldOutCommand();
        BaseMenuOption soldOutOption = _pool.PopFromPool(
            unlockOptionPrefab, null, true, true
        );
        soldOutOption.Initialize(command);
        return soldOutOption;
    }

    public override CommandResultEnum Exit(int playerSlot) {
        // Called before base.Exit to replace the Cores display set in TransitionFrom.
        _canvasManager.ShowUI();
        return base.Exit(playerSlot);
    }

    public override MenuTypeEnum GetMenuType() {
        return MenuTypeEnum.Unlocks;
    }
}
