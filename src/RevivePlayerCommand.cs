/*
 * Confirmation command that spends scrap to revive one dead player. It caches the first dead
 * player's slot at construction and reads it again after each revive. That cached slot drives
 * every text, the icon and whether the command can run, and -1 means nobody is dead and the option
 * shows as sold out.
 */
using UnityEngine;

public class RevivePlayerCommand : BaseConfirmationNeededCommand
{
    private int _reviveCost;
    private int _deadPlayerSlot;
    private Sprite _normalIcon;
    private Sprite _soldOutIcon;

    public RevivePlayerCommand(BaseMenu parentMenu, int reviveCost, Sprite normalIcon, Sprite soldOutIcon) 
        : base(parentMenu)
    {
        _reviveCost = reviveCost;
        _normalIcon = normalIcon;
        _soldOutIcon = soldOutIcon;
        _deadPlayerSlot = GetFirstDeadPlayerSlot();
    }

    private int GetFirstDeadPlayerSlot()
    {
        return Managers.GameState.AreThereDeadPlayers() 
            ? Managers.GameState.GetFirstDeadPlayer().playerSlot
            : -1;
    }

    public override bool CanPerform(int playerSlot)
    {
        return CanAfford()
            && _deadPlayerSlot >= 0;
    }

    public override CommandResultEnum OnConfirmation(int playerSlot)
    {
        var result = CommandResultEnum.Fail;

        // Scrap is spent before the revive, and a failed spend leaves the result at Fail.
        if (Managers.Scene.SpendScrap(_reviveCost) && _deadPlayerSlot >= 0)
        {
            Managers.Players.RevivePlayer(_deadPlayerSlot);
            // The slot is read again so another dead player becomes the next target. For example,
            // with slots 0 and 2 dead, reviving slot 0 moves the target to slot 2, shown as player
            // 3.
            _deadPlayerSlot = GetFirstDeadPlayerSlot();

            Managers.Audio.PlayRepair();

            result = CommandResultEnum.Next;
            RefreshOption();
        }

        return result;
    }

    public override string GetDescriptionTitle(int playerSlot)
    {
        string message;

        if (_deadPlayerSlot >= 0)
        {
            string cost = _reviveCost.ToString();
            // The cost turns red when current scrap is below it, but the title is still shown.
            if (CanAfford() == false)
                cost = StringUtils.Highlight(cost, Colors.HighlightRedColor);
            // Slots are shown one-based, so slot 0 appears as player 1.
            message = string.Format(MenuStrings.RevivePlayerDescriptionTitle, (_deadPlayerSlot + 1).ToString(), cost);
        }
        else
        {
            message = string.Empty;
        }

        return message;
    }

    public override string GetDescription(int playerSlot)
    {
        string message;

        if (_deadPlayerSlot >= 0)
        {
            message = string.Format(MenuStrings.RevivePlayerDescription, (_deadPlayerSlot + 1).ToString());
        }
        else
        {
            message = MenuStrings.SoldOut;
        }

        return message;
    }

    private bool CanAfford()
    {
        return Managers.Scene.GetScrap() >= _reviveCost;
    }

    public override Sprite GetIcon()
    {
        // The icon switches to the sold-out sprite once nobody is left to revive.
        return _deadPlayerSlot >= 0 ? _normalIcon : _soldOutIcon;
    }

    public override string GetConfirmationMessage(int playerSlot)
    {
        return string.Format(MenuStrings.RevivePlayerConfirmation, (_deadPlayerSlot + 1).ToString());
    }

    public override bool SelectYesByDefault()
    {
        return true;
    }
}
