/// <summary>
/// Submenu with options for resetting tutorials, resetting preferences and deleting the save,
/// followed by a back option. Each command receives this menu, and all options are added before
/// base.Start runs.
/// </summary>
public class DataManagementMenu : SubMenu
{
    public BaseMenuOption optionPrefab;
    
    protected override void Start()
    {
        AddOptionFromPrefab(optionPrefab, new ResetTutorialsCommand(this));
        AddOptionFromPrefab(optionPrefab, new ResetPreferencesCommand(this));
        AddOptionFromPrefab(optionPrefab, new DeleteSaveCommand(this));
        AddBackOption(optionPrefab);

        base.Start();
    }

    public override MenuTypeEnum GetMenuType()
    {
        return MenuTypeEnum.DataManagement;
    }
}
