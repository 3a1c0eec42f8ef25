/*
 * Manages one pooled tutorial page and writes its localized strings into the `texts` array by
 * fixed index, based on the `tutorial` type and, for multi-page types, the `page` index. Each time
 * the page is popped from the pool, `InitializeTexts` runs. It either fills slots directly or
 * hands off to a per-type helper that switches on `page`. `TutorialPopUp` reads `GetSize` to size
 * itself around the page. Subclasses override the empty `SetPlayerSlot` and `SetData` hooks to
 * fill in extra per-instance data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An indiviudal tutorial page.
/// </summary>
public class TutorialPage : PoolObject
{
    /// <summary>
    /// The tutorial type.
    /// </summary>
    public TutorialType tutorial;

    /// <summary>
    /// The page index.
    /// </summary>
    public int page;

    /// <summary>
    /// The text elements.
    /// </summary>
    public Text[] texts;

    /// <summary>
    /// The active symbol text.
    /// </summary>
    private List<SymbolText> _symbolTexts = new List<SymbolText>();

    /// <summary>
    /// Collects symbol text components.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        // Scans every text slot and keeps only those that are `SymbolText` with an input display
        // mode other than `NoInputs`. The list is appended to without being cleared, so it
        // reflects the slots as they are when `Initialize` runs.
        for (int i = 0; i < texts.Length; i++)
        {
            if (texts[i] is SymbolText)
            {
                SymbolText symbolText = (SymbolText)texts[i];
                if (symbolText.inputDisplayMode != SymbolTextInputDisplayMode.NoInputs)
                {
                    _symbolTexts.Add(symbolText);
                }
            }
        }
    }

    /// <summary>
    /// Sets text on pop.
    /// </summary>
    public override void OnPop(bool isNew)
    {
        base.OnPop(isNew);
        // Text is rewritten on every pop, not once at setup. Strings that depend on current state,
        // such as the tutorial mode read for `UniversalControls`, then match the moment the page
        // is shown.
        InitializeTexts();
    }

    /// <summary>
    /// Sets text.
    /// </summary>
    public void InitializeTexts()
    {
        // Each case writes to fixed `texts` indices, so the page's array must be at least as long
        // as the highest index the type uses. For example, `Ogmios` needs 5 slots and the controls
        // types need 8. Types with no case leave the existing text untouched.
        switch (tutorial)
        {
            case TutorialType.Intro:
                texts[0].text = TutorialStrings.IntroTutorial;
                break;
            // Multi-page types delegate to helpers that pick strings by `page`, because one page
            // prefab per type and page is configured with that index.
            case TutorialType.MapMovement:
                InitializeMapMovementTutorialTexts();
                break;
            case TutorialType.MapShield:
                texts[0].text = TutorialStrings.MapTutorial_Shield;
                break;
            case TutorialType.MapEnemies:
                texts[0].text = TutorialStrings.MapTutorial_ResistanceBar;
                texts[1].text = TutorialStrings.MapTutorial_Cities;
                texts[2].text = TutorialStrings.MapTutorial_Minibosses;
                texts[3].text = TutorialStrings.MapTutorial_Squads;
                break;
            case TutorialType.MapBonuses:
                texts[0].text = TutorialStrings.MapBonusesTutorial;
                texts[1].text = TutorialStrings.MapTutorial_FreeActiveModule;
                texts[2].text = TutorialStrings.MapTutorial_FreePassiveModule;
                texts[3].text = TutorialStrings.MapTutorial_ExtraHeart;
                break;
            case TutorialType.MapExit:
                texts[0].text = TutorialStrings.MapExitTutorial;
                texts[1].text = TutorialStrings.MapExitTutorial_Spaceship;
                break;
            case TutorialType.BeastForm:
                texts[0].text = TutorialStrings.BeastFormTutorial1;
                texts[1].text = TutorialStrings.BeastFormTutorial2;
                break;
            case TutorialType.Climb:
                InitializeClimbTutorialTexts();
                break;
            case TutorialType.Ultimate:
                texts[0].text = TutorialStrings.UltimateTutorial;
                break;
            case TutorialType.Modules:
                InitializeModulesTutorialTexts();
                break;
            case TutorialType.Spaceship:
                InitializeSpaceshipTutorialTexts();
                break;
            case TutorialType.Eject:
                texts[0].text = TutorialStrings.EjectTutorial;
                texts[1].text = TutorialStrings.EjectTutorial_Reissue;
                texts[2].text = TutorialStrings.EjectTutorial_Cooldown;
                break;
            case TutorialType.Objectives:
                texts[0].text = TutorialStrings.ObjectivesTutorial;
                break;
            case TutorialType.UniversalControls:
                texts[0].text = TutorialStrings.UniversalControlsTutorial;
                texts[1].text = TutorialStrings.UniversalCommands;
                // The third line depends on where the tutorial is shown. In `PauseMenu` mode it
                // uses the "next page" variant, otherwise the plain one.
                texts[2].text = Managers.Tutorial.GetMode() == TutorialMode.PauseMenu ? TutorialStrings.CheckCalsatiaControls_NextPage : TutorialStrings.CheckCalsatiaControls;
                break;
            // `XBox` and `PlayStation` share the gamepad heading. Every controls type writes its
            // own heading to slot 0 and then calls `InitializeControlsLabels` to fill slots 1 to
            // 7.
            case TutorialType.XBoxControls:
            case TutorialType.PlayStationControls:
                texts[0].text = TutorialStrings.GamepadControlsTutorial;
                InitializeControlsLabels();
                break;
            case TutorialType.KeyboardControls:
                texts[0].text = TutorialStrings.KeyboardControlsTutorial;
                InitializeControlsLabels();
                break;
            case TutorialType.DualJoyConsControls:
            case TutorialType.LeftJoyConControls:
            case TutorialType.RightJoyConControls:
            case TutorialType.SwitchControllerProControls:
                texts[0].text = TutorialStrings.ControlsTutorial;
                InitializeControlsLabels();
                break;
            case TutorialType.Ogmios:
                texts[0].text = TutorialStrings.OgmiosTutorial;
                texts[1].text = TutorialStrings.OgmiosControls;
                texts[2].text = TutorialStrings.ClimbingOgmiosControls;
                texts[3].text = TutorialStrings.ManticoreControls;
                texts[4].text = TutorialStrings.ClimbingManticoreControls;
                break;
            case TutorialType.Medusa:
                texts[0].text = TutorialStrings.MedusaTutorial;
                texts[1].text = TutorialStrings.MedusaControls;
                texts[2].text = TutorialStrings.JormControls;
                texts[3].text = TutorialStrings.ClimbingJormControls;
                break;
            case TutorialType.Isis:
                texts[0].text = TutorialStrings.IsisTutorial;
                texts[1].text = TutorialStrings.IsisControls;
                texts[2].text = TutorialStrings.PhoenixControls;
                break;
            case TutorialType.Unlocks:
                texts[0].text = TutorialStrings.UnlocksTutorial;
                break;
        }
    }

    /// <summary>
    /// Initializes <see cref="TutorialType.MapMovement"/> texts.
    /// </summary>
    private void InitializeMapMovementTutorialTexts()
    {
        // Page 0 fills one slot and page 1 fills two. Any other page value writes nothing and
        // keeps whatever text the slots already held.
        switch (page)
        {
            case 0:
                texts[0].text = TutorialStrings.MapTutorial_Turns;
                break;
            case 1:
                texts[0].text = TutorialStrings.MapTutorial_EasyTerrain;
                texts[1].text = TutorialStrings.MapTutorial_HardTerrain;
                break;
        }
    }

    /// <summary>
    /// Initializes <see cref="TutorialType.Climb"/> texts.
    /// </summary>
    private void InitializeClimbTutorialTexts()
    {
        // The heading in slot 0 is the same on every page, and only slot 1 changes: page 0 shows
        // `Medusa`, 1 `Ogmios` and 2 `Isis`.
        texts[0].text = TutorialStrings.ClimbTutorial;
        switch (page)
        {
            case 0:
                texts[1].text = TutorialStrings.ClimbTutorial_Medusa;
                break;
            case 1:
                texts[1].text = TutorialStrings.ClimbTutorial_Ogmios;
                break;
            case 2:
                texts[1].text = TutorialStrings.ClimbTutorial_Isis;
                break;
        }
    }

    /// <summary>
    /// Initializes <see cref="TutorialType.Modules"/> texts.
    /// </summary>
    private void InitializeModulesTutorialTexts()
    {
        switch (page)
        {
            case 0:
                texts[0].text = TutorialStrings.ModuleTutorial_ModuleTypes;
                texts[1].text = TutorialStrings.ModuleTutorial_ActiveModules;
                texts[2].text = TutorialStrings.ModuleTutorial_PassiveModules;
                break;
            case 1:
                texts[0].text = TutorialStrings.ModuleTutorial_Install;
                texts[1].text = TutorialStrings.ModuleTutorial_Storage;
                texts[2].text = TutorialStrings.ModuleTutorial_Proceed;
                break;
        }
    }

    /// <summary>
    /// Initializes <see cref="TutorialType.Spaceship"/> texts.
    /// </summary>
    private void InitializeSpaceshipTutorialTexts()
    {
        // Page 1 reuses the module tutorial's proceed string in slot 2 rather than a shop-specific
        // one.
        switch (page)
        {
            case 0:
                texts[0].text = TutorialStrings.ShopTutorial;
                texts[1].text = TutorialStrings.ShopTutorial_Buy;
                texts[2].text = TutorialStrings.ShopTutorial_Sell;
                break;
            case 1:
                texts[0].text = TutorialStrings.ShopTutorial_Repair;
                texts[1].text = TutorialStrings.ShopTutorial_Suspend;
                texts[2].text = TutorialStrings.ModuleTutorial_Proceed;
                break;
        }
    }

    /// <summary>
    /// Initializes control scheme texts.
    /// </summary>
    private void InitializeControlsLabels()
    {
        // Slots 1 to 7 get the action names passed through `Highlight`. Slot 0 is left to the
        // caller, which has already written the scheme-specific heading.
        texts[1].text = TutorialStrings.Movement.Highlight();
        texts[2].text = TutorialStrings.MeleeAttack.Highlight();
        texts[3].text = TutorialStrings.RangedAttack.Highlight();
        texts[4].text = TutorialStrings.Jump.Highlight();
        texts[5].text = TutorialStrings.Shapeshift.Highlight();
        texts[6].text = TutorialStrings.LeftModule.Highlight();
        texts[7].text = TutorialStrings.RightModule.Highlight();
    }

    /// <summary>
    /// Returns the local size for the page.
    /// </summary>
    public Vector2 GetSize()
    {
        // `TutorialPopUp` copies this value into its own `sizeDelta`, so the page prefab's size
        // decides the pop-up's size.
        return _rectTransform.sizeDelta;
    }

    /// <summary>
    /// Called when a page is created with the specified player slot.
    /// </summary>
    public virtual void SetPlayerSlot(int playerSlot)
    {
    }

    /// <summary>
    /// Sets data for a tutorial.
    /// </summary>
    public virtual void SetData(int data)
    {
    }
}
