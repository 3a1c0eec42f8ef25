/*
 * UI text element that shows a command's description for a player slot, and caches its
 * RectTransform when initialized.
 */
using UnityEngine;
using UnityEngine.UI;

public class Description : SafeBehaviour
{
    public Text textComponent;

    protected override void Initialize()
    {
        base.Initialize();
        _rectTransform = this.GetComponent<RectTransform>();
    }

    public virtual void SetCommand(ICommand command, int playerSlot = 0)
    {
        textComponent.text = command.GetDescription(playerSlot);
    }
}
