/*
 * Debug pause menu. Opening it pauses the scene and hides every other active BaseMenu; exiting
 * restores those menus and resumes play. Start fills the list in this order: scene and world
 * selectors, the priority DebugCommandEnum commands, module and environment changers, links to the
 * sub-menus created in Initialize, the remaining commands, reset, and back. OnDebugCommand maps
 * each selected command value to the matching manager call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DebugMenu : ScrollingMenu
{
    public BaseMenuOption optionPrefab;
    public MultiTextMenuOption multiTextOptionPrefab;
    /// <summary>
    /// Choices handed to the scene-select option.
    /// </summary>
    public string[] debugSceneNames;
    public DebugFlagsMenu debugFlagsMenuPrefab;
    public SoundTestMenu soundTestMenuPrefab;
    public VibrationTestMenu vibrationTestMenuPrefab;

    [Tooltip("List of debuffs that can be applied.")]
    public List<BaseDebuff> debuffs;
    
    private DebugManager _debugManager;
    /// <summary>
    /// Set only when the scene manager is a MapSceneManager, otherwise null. ConquerWorld and
    /// SpawnSpaceship call into it.
    /// </summary>
    private MapSceneManager _mapSceneManager;

    private DebugFlagsMenu _debugFlagsMenu;
    private SoundTestMenu _soundTestMenu;
    private VibrationTestMenu _vibrationTestMenu;

    /// <summary>
    /// Menus that DisableOtherMenus hid, so that EnableOtherMenus reactivates exactly those and
    /// leaves already-inactive menus alone.
    /// </summary>
    private List<BaseMenu> _activeMenus = new List<BaseMenu>();

    /// <summary>
    /// These commands are placed near the top, right after the scene and world selectors. Every
    /// other DebugCommandEnum value is added later, after the sound test link.
    /// </summary>
    private static readonly DebugCommandEnum[] PriorityCommands = new DebugCommandEnum[] { DebugCommandEnum.EndStage, DebugCommandEnum.ResetDebugState };

    protected override void Initialize()
    {
        base.Initialize();

        _debugManager = Managers.Debug;
        if (_sceneManager is MapSceneManager)
            _mapSceneManager = (MapSceneManager)_sceneManager;
        // Makes the pool ready for optionPrefab before Start adds options from it.
        _pool.EnsurePreloaded(optionPrefab);

        // Sub-menus are created once here. Start links the flags and sound menus through
        // NextDebugMenuCommand, and OnDebugCommand opens the vibration menu.
        _debugFlagsMenu = Managers.Canvas.CreateUI(UILayerEnum.Menu, debugFlagsMenuPrefab);
        _soundTestMenu = Managers.Canvas.CreateUI(UILayerEnum.Menu, soundTestMenuPrefab);
        _vibrationTestMenu = Managers.Canvas.CreateUI(UILayerEnum.Menu, vibrationTestMenuPrefab);
    }

    public void OpenMenu()
    {
        // Gives the same haptic feedback as an accepted menu command.
        Managers.Haptics.OnMenuCommand(CommandResultEnum.Ok, InputMethodEnum.Undefined);
        // The selection resets to the first option every time the menu opens.
        SelectItem(0);
        SetGameObjectActive(true);
        DisableOtherMenus();

        _sceneManager.SetPlayState(PlayStateEnum.Paused);
    }

    public override CommandResultEnum Exit(int playerSlot = 0)
    {
        // The scene passes through Paused while the menu hides, then goes to Playing, so closing
        // resumes play whatever the state was before.
        _sceneManager.SetPlayState(PlayStateEnum.Paused);
        SetGameObjectActive(false);
        _sceneManager.SetPlayState(PlayStateEnum.Playing);
        // Reactivates only the menus that OpenMenu hid.
        EnableOtherMenus();

        return CommandResultEnum.Cancel;
    }

    protected override void Start()
    {
        AddOptionFromPrefab(multiTextOptionPrefab, new DebugSceneSelectCommand(debugSceneNames));
        AddOptionFromPrefab(multiTextOptionPrefab, new DebugWorldTypeSelectCommand());

        // true adds only the PriorityCommands; the later false call adds the rest, so each
        // DebugCommandEnum value appears exactly once.
        AddCommands(true);

        AddOptionFromPrefab(optionPrefab, new NextDebugMenuCommand(this, _debugFlagsMenu));

        AddOptionFromPrefab(multiTextOptionPrefab, new DebugChangeActiveModuleCommand());
        AddOptionFromPrefab(multiTextOptionPrefab, new DebugChangePassiveModuleCommand());
        AddOptionFromPrefab(multiTextOptionPrefab, new DebugChangeSkyCommand());
        AddOptionFromPrefab(multiTextOptionPrefab, new DebugChangeHazardCommand());
        AddOptionFromPrefab(multiTextOptionPrefab, new DebugChangeForegroundTerrainCommand());
        AddOptionFromPrefab(multiTextOptionPrefab, new DebugChangeForegroundFeatureCommand());
        AddOptionFromPrefab(multiTextOptionPrefab, new DebugChangeBackgroundTerrainCommand());
        AddOptionFromPrefab(multiTextOptionPrefab, new DebugChangeBackgroundFeatureCommand());
        // The debuff choices come from the inspector list debuffs.
        AddOptionFromPrefab(multiTextOptionPrefab, new DebugSetEnemyDebuffCommand(debuffs));

        AddOptionFromPrefab(optionPrefab, new NextDebugMenuCommand(this, _soundTestMenu));

        AddCommands(false);

        AddOptionFromPrefab(optionPrefab, new ResetGameCommand(this));

        AddBackOption(optionPrefab);

        base.Start();
    }

    private void AddCommands(bool addPriorityCommands)
    {
        // Example: EndStage is in PriorityCommands, so Contains returns true and it is added only
        // on the true pass. UnlockAllShortcuts returns false and is added on the false pass.
        foreach (DebugCommandEnum srcCommand in Enum.GetValues(typeof(DebugCommandEnum)))
            if (PriorityCommands.Contains(srcCommand) == addPriorityCommands)
                AddOptionFromPrefab(optionPrefab, new DebugMenuCommand(this, srcCommand));
    }

    private void DisableOtherMenus()
    {
        // Starts a fresh record of hidden menus.
        _activeMenus.Clear();
        // FindObjectsOfType returns only objects on active GameObjects. IsActive filters further,
        // and this menu is skipped so it stays visible.
        BaseMenu[] menus = FindObjectsOfType<BaseMenu>();

        for (int i = 0; i < menus.Length; i++)
        {
            if (menus[i].IsActive() && menus[i] != this)
            {
                _activeMenus.Add(menus[i]);
                menus[i].SetGameObjectActive(false);
            }
        }
    }

    private void EnableOtherMenus()
    {
        for (int i = 0; i < _activeMenus.Count; i++)
            _activeMenus[i].SetGameObjectActive(true);

        // Cleared so that a later Exit does not reactivate the same menus again.
        _activeMenus.Clear();
    }

    public override MenuTypeEnum GetMenuType()
    {
        return MenuTypeEnum.Debug;
    }

    /// <summary>
    /// Dispatch for the values DebugMenuCommand options are built with. A value with no case does
    /// nothing.
    /// </summary>
    public void OnDebugCommand(DebugCommandEnum command, int playerSlot)
    {
        switch (command)
        {
            case DebugCommandEnum.EndStage:
                Managers.Scene.OnSceneEnded(false);
                break;
            case DebugCommandEnum.ResetDebugState:
                _debugManager.InitializeDebugState();
                break;
            case DebugCommandEnum.UnlockAllShortcuts:
                // Marks shortcuts unlocked up to GameConstants.LastWorldTier, then writes the save
                // so the change persists.
                Managers.Save.SetLastShortcutDebug(GameConstants.LastWorldTier);
                Managers.Save.WriteSaveGame();
                break;
            case DebugCommandEnum.UnlockAllAchievements:
                _debugManager.SetAllAchievements(true);
                break;
            case DebugCommandEnum.ClearAllAchievements:
                _debugManager.SetAllAchievements(false);
                break;
            case DebugCommandEnum.ResetModuleCooldowns:
                _debugManager.ResetModuleCooldowns();
                break;
            case DebugCommandEnum.ConquerWorld:
                // Coroutines are hosted on the debug manager, not this menu. Unity stops
                // coroutines when the host GameObject is deactivated, and Exit deactivates this
                // menu.
                _debugManager.StartCoroutine(_mapSceneManager.WorldConqueredCoroutine(false));
                break;
            case DebugCommandEnum.SpawnSpaceship:
                _debugManager.StartCoroutine(_mapSceneManager.SpawnStageCoroutine(StageTypeEnum.ExitSpaceship, false));
                break;
            case DebugCommandEnum.Toggle3DCamera:
                Managers.Camera.Toggle3DCamera();
                break;
            case DebugCommandEnum.VibrationTest:
                _vibrationTestMenu.SetGameObjectActive(true);
                // The vibration menu is given the input method of the player who chose the
                // command.
                _vibrationTestMenu.SetInputMethod(Managers.Players.GetPlayer(playerSlot).GetInputMethod());
                break;
        }
    }
}
