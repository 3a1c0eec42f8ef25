/*
 * Base for menu commands: keeps the menu option that shows the command, plus an optional icon, and
 * supplies defaults that subclasses override. By default a command is selectable and returns false
 * from both movement handlers, which leaves that input unconsumed.
 */
using UnityEngine;

public abstract class BaseCommand : ICommand
{
	protected BaseMenuOption _option;

	private Sprite _icon;

	public BaseCommand(Sprite icon = null)
	{
		SetIcon(icon);
	}

	public virtual void SetOption(BaseMenuOption option)
	{
		_option = option;
		RefreshOption();
	}

	public abstract CommandResultEnum OnCommand(int playerSlot);

	public virtual string GetName()
	{
		return string.Empty;
	}

	public virtual string GetDescriptionTitle(int playerSlot)
	{
		return StringUtils.Highlight(GetName());
	}

	public abstract string GetDescription(int playerSlot);

	public virtual Sprite GetIcon()
	{
		return _icon;
	}

	public virtual Material GetMaterial()
	{
		return null;
	}

	public void SetIcon(Sprite icon)
	{
		_icon = icon;
	}

	public virtual void Refresh()
	{
	}

	/// <summary>
	/// The command refreshes its own state before its option, so the option redraws from current
	/// values. With no option attached, only the command refreshes.
	/// </summary>
	protected void RefreshOption()
	{
		Refresh();
		if (_option != null) _option.Refresh();
	}

	public virtual bool IsSelectable(int playerSlot)
	{
		return true;
	}

	public virtual bool ProcessHorizontalMovement(int playerSlot, int horizontal)
	{
		return false;
	}

	public virtual bool ProcessVerticalMovement(int playerSlot, int vertical)
	{
		return false;
	}
}
