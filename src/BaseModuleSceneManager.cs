/// <summary>
/// Scene manager for module stages. Subclasses get OpenModuleMenu, which builds the module menus
/// and then opens one with a null argument.
/// </summary>
public abstract class BaseModuleSceneManager : StageSceneManager
{
    protected ModuleMenuManager _moduleMenuManager;

    protected override void Initialize()
    {
        base.Initialize();

        _moduleMenuManager = Managers.ModuleMenu;
    }

    protected void OpenModuleMenu()
    {
        _moduleMenuManager.CreateMenus();
        _moduleMenuManager.OpenModuleMenu(null);
    }
}
