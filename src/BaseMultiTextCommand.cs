/// <summary>
/// Base for commands whose option shows several text fields, fetched by index through GetText.
/// </summary>
public abstract class BaseMultiTextCommand : BaseCommand
{
	protected BaseMultiTextCommand() : base()
	{
	}

	public abstract string GetText(int textIndex);
}
