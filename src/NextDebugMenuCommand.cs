/// <summary>
/// Debug version of the next-menu option. It uses fixed English names for the sound test and debug
/// flags menus instead of localized lookups.
/// </summary>
public class NextDebugMenuCommand : NextMenuCommand
{
    public NextDebugMenuCommand(BaseMenu currentMenu, BaseMenu nextMenu)
        : base(currentMenu, nextMenu)
    {
    }

    public override string GetName()
    {
        string name = null;
        // Any other menu type leaves the name null.
        switch (_menuType)
        {
            case MenuTypeEnum.SoundTest:
                name = "Sound Test";
                break;
            case MenuTypeEnum.DebugFlags:
                name = "Debug Flags";
                break;
        }
        return name;
    }

    public override string GetDescription(int playerSlot)
    {
        return string.Format("Open the {0} menu", GetName());
    }
}
