using UnityEngine;

/// <summary>
/// Repair option that trades a fixed scrap cost for one heart of health for the player who selects
/// it.
/// </summary>
public class RepairCommand : BaseCommand
{
    public const string ScrapCostString = " ";

    private int _repairCost;

    public RepairCommand(Sprite icon, int repairCost)
        : base(icon)
    {
        _repairCost = repairCost;
    }

    public override string GetDescriptionTitle(int playerSlot)
    {
        string cost = _repairCost.ToString();
        // The price is shown in red when the scene's scrap is below the cost.
        if (CanAffordRepair() == false)
        {
            cost = StringUtils.Highlight(cost, Colors.HighlightRedColor);
        }

        return string.Format(MenuStrings.RepairDescriptionTitle, cost);
    }

    public override string GetDescription(int playerSlot)
    {
        return MenuStrings.RepairDescription;
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        CommandResultEnum result = CommandResultEnum.Fail;
        BasePlayer player = Managers.Players.GetPlayer(playerSlot, true);
        // Health is checked first, so a player at full health is refused without spending scrap.
        // Otherwise SpendScrap must succeed before HealthPerHeart is restored.
        if (player.IsAtMaxHealth() == false && Managers.Scene.SpendScrap(_repairCost) == true)
        {
            player.RestoreHealth(DamageConstants.HealthPerHeart);
            Managers.Audio.PlayRepair();
            result = CommandResultEnum.Transaction;
        }
        return result;
    }

    private bool CanAffordRepair()
    {
        return Managers.Scene.GetScrap() >= _repairCost;
    }
}
