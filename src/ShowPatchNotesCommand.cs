/// <summary>
/// Main menu entry that opens a patch notes display. The display is created once, on the Menu
/// layer, in the constructor and stays hidden until the command runs. The entry's name is the name
/// of the last file in the prefab's patch notes list, so that list must not be empty.
/// </summary>
public class ShowPatchNotesCommand : BaseCommand
{
    private MainMenu _mainMenu;
    private PatchNotesDisplay _notes;
    private string _lastVersion;

    public ShowPatchNotesCommand(MainMenu mainMenu)
    {
        _mainMenu = mainMenu;
        _notes = Managers.Canvas.CreateUI<PatchNotesDisplay>(UILayerEnum.Menu, _mainMenu.patchNotesDisplayPrefab, true, false);
        _notes.SetGameObjectActive(false);
        _lastVersion = _mainMenu.patchNotesDisplayPrefab.patchNotesFiles[_mainMenu.patchNotesDisplayPrefab.patchNotesFiles.Length - 1].name;
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        _notes.Open(_mainMenu);

        return CommandResultEnum.Ok;
    }

    public override string GetName()
    {
        return _lastVersion;
    }

    public override string GetDescription(int playerSlot)
    {
        return MenuStrings.ShowPatchNotesDescription;
    }
}
