public class CalsatiaSelectCommand : BaseCommand
{
    protected CalsatiaType _calsatia;

    public CalsatiaSelectCommand(CalsatiaType calsatia) : base(null)
    {
        _calsatia = calsatia;
    }

    /// <summary>
    /// Only highlight gains are forwarded. Losing the highlight does nothing.
    /// </summary>
    public void OnHighlighted(bool highlighted, int playerSlot)
    {
        if (highlighted)
        {
            // This is a hard cast, so it only works while the players are CalsatiaSelectPlayer, as
            // they are in the calsatia selection screen.
            CalsatiaSelectPlayer player = (CalsatiaSelectPlayer)Managers.Players.GetPlayer(playerSlot, true);
            player.OnCalsatiaHighlighted(_calsatia);
        }
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        CalsatiaSelectPlayer player = (CalsatiaSelectPlayer)Managers.Players.GetPlayer(playerSlot, true);
        player.OnCalsatiaChosen(_calsatia);
        return CommandResultEnum.Next;
    }

    public override string GetName()
    {
        return _calsatia.ToString();
    }

    public override string GetDescriptionTitle(int playerSlot)
    {
        // The title names both forms, 0 and 1, of the calsatia.
        return string.Format(MenuStrings.CalsatiaSelectTitle,
            LocalizationUtils.GetCalsatiaFormName(_calsatia, 0),
            LocalizationUtils.GetCalsatiaFormName(_calsatia, 1));
    }

    public override string GetDescription(int playerSlot)
    {
        string description = string.Empty;
        switch (_calsatia)
        {
            case CalsatiaType.Ogmios:
                description += MenuStrings.OgmiosDescription;
                break;
            case CalsatiaType.Medusa:
                description += MenuStrings.MedusaDescription;
                break;
            case CalsatiaType.Isis:
                description += MenuStrings.IsisDescription;
                break;
            // Any calsatia without its own case gets the generic unknown description.
            default:
                description += MenuStrings.UnknownDescription;
                break;
        }
        return description;
    }
}
