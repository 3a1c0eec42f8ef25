/// <summary>
/// Base for options that step through values. Activating steps forward by one, left/right input
/// steps by the input value, and each step redraws the option.
/// </summary>
public abstract class CycleCommand : BaseMultiTextCommand
{
	private HapticsManager _hapticsManager;

	public CycleCommand() : base()
	{
		_hapticsManager = Managers.Haptics;
	}

	public override CommandResultEnum OnCommand(int playerSlot)
	{
		CommandResultEnum result = Cycle(1);
		RefreshOption();
		return result;
	}

	public override bool ProcessHorizontalMovement(int playerSlot, int horizontal)
	{
		if (horizontal != 0)
		{
			CommandResultEnum result = Cycle(horizontal);
			RefreshOption();
			_hapticsManager.OnMenuCommand(result, playerSlot);
		}
		// Returns true even when horizontal is zero, so this option always consumes horizontal
		// input.
		return true;
	}

	protected virtual CommandResultEnum Cycle(int direction)
	{
		return CommandResultEnum.Ok;
	}

	public override string GetText(int textIndex)
	{
		string result = string.Empty;
		// Index 0 gives the name and index 1 the current value; any other index gives an empty
		// string.
		switch (textIndex)
		{
			case 0: result = GetName();	break;
			case 1:	result = GetSelectedOption(); break;
		}
		return result;
	}

	public abstract string GetSelectedOption();
}
