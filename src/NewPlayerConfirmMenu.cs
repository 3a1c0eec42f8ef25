/*
 * Each call adds two options wrapping the same base command, the first built with true and the
 * second with false. Nothing here removes options added by an earlier call.
 */
using UnityEngine;

public class NewPlayerConfirmMenu : SubMenu
{
    public TextMenuOption textOptionPrefab;

    public void SetBaseCommand(ICommand baseCommand)
    {
        EnsureInitialized();

        this.AddOptionFromPrefab<TextMenuOption>(textOptionPrefab, new NewPlayerConfirmCommand(baseCommand, this, true));
        this.AddOptionFromPrefab<TextMenuOption>(textOptionPrefab, new NewPlayerConfirmCommand(baseCommand, this, false));
    }

    public override MenuTypeEnum GetMenuType() { return MenuTypeEnum.NewPlayerConfirm; }
}
