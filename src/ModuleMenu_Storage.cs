/*
 * Builds the storage menu. Area 0 holds one module option per entry of the game state's module
 * storage, in order. Area 1 holds suspend and exit at the fixed slots 0 and 1. Suspend works only
 * on a spaceship stage; elsewhere it is wrapped in a DisabledCommand carrying the disabled
 * description. The same slot constants let GetStorageSlotPosition and GetExitPosition convert
 * area-local indices into grid coordinates. Closing goes through the module menu manager instead
 * of just hiding this menu.
 */
using UnityEngine;

public class ModuleMenu_Storage : ModuleMenu_Base
{
    private const int SuspendOptionPosition = 0;
    private const int ExitOptionPosition = 1;

    public ModuleOption moduleOptionPrefab;
    public BaseMenuOption optionPrefab;

    public Sprite suspendCommandIcon;
    public Sprite exitCommandIcon;

    private ModuleMenuManager _moduleMenuManager;
    
    private StageCategoryEnum _stageCategory;

    private MenuArea _storageAreaDefinition;
    private MenuArea _navigationAreaDefinition;

    protected override void Initialize()
    {
        base.Initialize();

        _moduleMenuManager = Managers.ModuleMenu;

        _storageAreaDefinition = definition.areas[0];
        _navigationAreaDefinition = definition.areas[1];

        _stageCategory = _sceneManager.GetStageCategory();

        for (var i = 0; i < _gameState.ModuleStorage.Length; i++)
            InitializeModuleSlot(_gameState.ModuleStorage[i], _storageAreaDefinition, i);

        var option = this.CreateOptionInAreaPosition<BaseMenuOption>(optionPrefab, _navigationAreaDefinition, SuspendOptionPosition);
        var spaceshipMenu = Managers.Scene.GetStageCategory() == StageCategoryEnum.Spaceship;
        var suspendCommand = new SuspendCommand(suspendCommandIcon);
        option.Initialize(spaceshipMenu ? suspendCommand : new DisabledCommand(suspendCommand, MenuStrings.SuspendDescription_Disabled));
        this.CreateOptionInAreaPosition<BaseMenuOption>(optionPrefab, _navigationAreaDefinition, ExitOptionPosition).Initialize(new ExitCommand(exitCommandIcon, this, _stageCategory));

        AddAreaBorder(_storageAreaDefinition, ModuleStrings.Storage);
        AddAreaBorder(_navigationAreaDefinition, ModuleStrings.Navigation);
    }
    private void InitializeModuleSlot(ModuleSlot moduleSlot, MenuArea area, int position)
    {
        this.CreateOptionInAreaPosition<ModuleOption>(moduleOptionPrefab, area, position).Initialize(new ModuleSlotCommand(moduleSlot));
    }

    public void OpenMenu(BaseMenu previousMenu)
    {
        // With a previous menu, the base transition records it as parent and hides it if
        // disablePreviousMenu is set. Without one, the menu is shown directly and no parent is
        // recorded.
        if (previousMenu != null)
            TransitionFrom(previousMenu);
        else
            SetGameObjectActive(true);
    }

    public Vector2i GetStorageSlotPosition(int storageSlot)
    {
        // Storage slot index, then area-local ordinal, then global ordinal, then grid coordinates.
        return OrdinalToCoords(LocalOrdinalToGlobalOrdinal(_storageAreaDefinition, storageSlot));
    }
    public override Vector2i GetExitPosition()
    {
        return OrdinalToCoords(LocalOrdinalToGlobalOrdinal(_navigationAreaDefinition, ExitOptionPosition));
    }
    protected override void CloseMenu()
    {
        // Exit on a non-root menu calls this, so closing is routed to the module menu manager.
        _moduleMenuManager.CloseModuleMenu();
    }
}
