/*
 * Splits a command into a request and a confirmed action. Activating it only asks the parent menu
 * for a yes/no confirmation, and the real work lives in OnConfirmation. Subclasses decide whether
 * the request may start, which answer is preselected and what message is shown.
 */
using UnityEngine;

public abstract class BaseConfirmationNeededCommand : BaseCommand, IConfirmationNeededCommand
{
	private BaseMenu _parentMenu;

	public BaseConfirmationNeededCommand(BaseMenu parentMenu, Sprite icon = null) : base(icon)
	{
		_parentMenu = parentMenu;
	}

	/// <summary>
	/// Sealed so no subclass can skip the confirmation step; when CanPerform is false, nothing is
	/// requested and Fail is returned.
	/// </summary>
	public sealed override CommandResultEnum OnCommand(int playerSlot)
	{
		CommandResultEnum result;

		if (CanPerform(playerSlot))
		{
			_parentMenu.RequestConfirmation(this, playerSlot);
			result = CommandResultEnum.Ok;
		}
		else result = CommandResultEnum.Fail;

		return result;
	}

	public virtual bool CanPerform(int playerSlot)
	{
		return true;
	}

	public abstract bool SelectYesByDefault();

	public abstract CommandResultEnum OnConfirmation(int playerSlot);

	public abstract string GetConfirmationMessage(int playerSlot);
}
