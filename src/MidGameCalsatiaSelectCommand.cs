public class MidGameCalsatiaSelectCommand : BaseCommand
{
    protected CalsatiaType _calsatia;
    private ICalsatiaSelectPlayer _player;
    private PlayerPaletteSprite _calsatiaSprite;

    public MidGameCalsatiaSelectCommand(CalsatiaType calsatia, ICalsatiaSelectPlayer player, PlayerPaletteSprite calsatiaSprite)
    {
        this._player = player;
        this._calsatia = calsatia;
        this._calsatiaSprite = calsatiaSprite;
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        // Palette conflicts are resolved before the choice is reported, so the player is told of
        // the calsatia only once its sprite colours no longer clash.
        this._calsatiaSprite.SolvePaletteConflicts(this._calsatia);
        this._player.OnCalsatiaChosen(this._calsatia);
        // Next rather than Ok, so the menu moves on after a pick.
        return CommandResultEnum.Next;
    }

    public override string GetName()
    {
        return this._calsatia.ToString();
    }

    public override string GetDescriptionTitle(int playerSlot)
    {
        // Format receives the calsatia's form names at index 0 and 1, in that order.
        return string.Format(MenuStrings.CalsatiaSelectTitle, LocalizationUtils.GetCalsatiaFormName(this._calsatia, 0), LocalizationUtils.GetCalsatiaFormName(this._calsatia, 1));
    }

    public override string GetDescription(int playerSlot)
    {
        string text = string.Empty;
        switch (this._calsatia)
        {
            case CalsatiaType.Ogmios:
                text += MenuStrings.OgmiosDescription;
                break;
            case CalsatiaType.Medusa:
                text += MenuStrings.MedusaDescription;
                break;
            case CalsatiaType.Isis:
                text += MenuStrings.IsisDescription;
                break;
            // Any calsatia without its own case, None included, shows the unknown description.
            default:
                text += MenuStrings.UnknownDescription;
                break;
        }
        return text;
    }
}
