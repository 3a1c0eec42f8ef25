/*
 * Menu command that switches the game flow to the credits, passing true, and always reports Ok;
 * its icon is optional and defaults to none.
 */
using UnityEngine;

class SeeCreditsCommand : BaseCommand
{
	public SeeCreditsCommand(Sprite icon = null) : base(icon)
	{
	}

	public override CommandResultEnum OnCommand(int playerSlot)
	{
		Managers.GameFlow.ToCredits(true);

		return CommandResultEnum.Ok;
	}

	public override string GetName()
	{
		return MenuStrings.SeeCredits;
	}

	public override string GetDescription(int playerSlot)
	{
		return MenuStrings.SeeCreditsDescription;
	}
}
