/// <summary>
/// A menu toggle for damage numbers. Cycling ignores the direction and flips the stored preference,
/// and the option shows On or Off from the preference's current value.
/// </summary>
public class EnableDamageNumbersCommand : CycleCommand
{
    protected override CommandResultEnum Cycle(int direction)
    {
        Managers.Preferences.EnableDamageNumbers(!Managers.Preferences.AreDamageNumbersEnabled());
        return CommandResultEnum.Ok;
    }

    public override string GetName()
    {
        return MenuStrings.DamageNumbersOption;
    }

    public override string GetSelectedOption()
    {
        return Managers.Preferences.AreDamageNumbersEnabled() ? MenuStrings.On : MenuStrings.Off;
    }

    public override string GetDescription(int playerSlot)
    {
        return MenuStrings.DamageNumbersDescription;
    }
}
