/*
 * Extends Description so that a title text is also filled from the same command and player slot.
 */
using UnityEngine.UI;

public class DescriptionWithTitle : Description
{
    public Text titleComponent;

    public override void SetCommand(ICommand command, int playerSlot = 0)
    {
        base.SetCommand(command, playerSlot);
        titleComponent.text = command.GetDescriptionTitle(playerSlot);
    }
}
