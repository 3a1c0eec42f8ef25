/*
 * Offers module choices in a one-row, three-column multiplayer menu. Each choice becomes a module
 * option whose command reports back to this menu. SetSceneManager must be called before any choice
 * is made, because OnFreeModuleSelected marks the module as seen, hides the choosing player's
 * cursor and then forwards the choice to the scene manager.
 */
using System.Collections.Generic;

public class FreeModuleSelectMenu : MultiPlayerMenu
{
    public ModuleOption optionPrefab;

    private ModuleInstallSceneManager _moduleInstallSceneManager;
    private ModuleManager _moduleManager;

    protected override void Initialize()
    {
        base.Initialize();
        _moduleManager = Managers.Module;
    }

    /// <summary>
    /// Choice i goes to overall position i, so indices beyond 2 fall outside the declared 3×1 grid.
    /// </summary>
    public void SetModuleChoices(List<ModuleEnum> choices)
    {
        EnsureInitialized();
        for (int i = 0; i < choices.Count; ++i)
        {
            ModuleOption option = CreateOptionInOverallPosition<ModuleOption>(optionPrefab, i);
            option.Initialize(new FreeModuleSelectCommand(this, choices[i]), 2f);
        }
    }

    protected override void InitializeSize()
    {
        _columns = 3;
        _rows = 1;
    }

    public void SetSceneManager(ModuleInstallSceneManager sceneManager)
    {
        _moduleInstallSceneManager = sceneManager;
    }

    public void OnFreeModuleSelected(int playerSlot, ModuleEnum module)
    {
         _moduleManager.SetModuleSeen(module);
        // Only the choosing player's cursor is hidden, so other players can keep choosing.
        cursors.GetCursor(playerSlot).SetGameObjectActive(false);
        _moduleInstallSceneManager.FreeModuleSelected(playerSlot, module);
    }

    public override MenuTypeEnum GetMenuType()
    {
        return MenuTypeEnum.FreeModuleSelect;
    }
}
