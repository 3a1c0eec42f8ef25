/// <summary>
/// One choice of a confirmation menu. Running it passes its yes or no flag and the player slot to
/// the menu's OnConfirmation and returns that result. Its description is the message last set
/// through SetDescription, and null before that.
/// </summary>
public class YesNoCommand : BaseCommand
{
    private bool _isYes;
    private BaseMenu _menu;
    private string _description;

    public YesNoCommand(bool isYes, BaseMenu menu) : base()
    {
        _isYes = isYes;
        _menu = menu;
    }

    public void SetDescription(string description)
    {
        _description = description;
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        return _menu.OnConfirmation(_isYes, playerSlot);
    }

    public override string GetName()
    {
        return _isYes ? MenuStrings.Yes : MenuStrings.No;
    }

    public override string GetDescription(int playerSlot)
    {
        return _description;
    }
}
