/// <summary>
/// A command whose behaviour comes entirely from three delegates given at construction: one runs on
/// confirm, one supplies the name and one the description. The player slot passed to OnCommand and
/// GetDescription is ignored. Each delegate is invoked directly, so all three must be set.
/// </summary>
public class DelegateCommand : BaseCommand
{
    public delegate CommandResultEnum OnCommandDelegate();
    public delegate string StringDelegate();

    private OnCommandDelegate onCommand;
    private StringDelegate getName;
    private StringDelegate getDescription;

    public DelegateCommand(OnCommandDelegate onCommand, StringDelegate getName, StringDelegate getDescription) : base(null)
    {
        this.onCommand = onCommand;
        this.getName = getName;
        this.getDescription = getDescription;
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        return onCommand();
    }

    public override string GetName()
    {
        return getName();
    }

    public override string GetDescription(int playerSlot)
    {
        return getDescription();
    }
}
