/*
 * Holds one player's module slots for a form type. The first active slot is primary and the rest
 * are secondary, with passive slots alongside. GetScrapValue asks the ModuleManager for the sell
 * price of each slot's module and sums the active and passive ones.
 */
using System;

[Serializable]
public class ModulesState
{
	public ModuleSlot[] activeModules = new ModuleSlot[GameConstants.MaxActiveModules];

	public ModuleSlot[] passiveModules = new ModuleSlot[GameConstants.MaxPassiveModules];

	public ModulesState(FormType formType)
	{
		for (int i = 0; i < activeModules.Length; i++)
		{
			bool isPrimary = i == 0;
			activeModules[i] = new ModuleSlot(isPrimary ? ModuleLocationEnum.Player_Primary : ModuleLocationEnum.Player_Secondary, isPrimary ? ModuleSlotType.Primary : ModuleSlotType.Secondary, formType);
		}
		for (int j = 0; j < passiveModules.Length; j++)
		{
			passiveModules[j] = new ModuleSlot(ModuleLocationEnum.Player_Passive, ModuleSlotType.Passive, formType);
		}
	}

	public int GetScrapValue(ModuleManager moduleManager)
	{
		int total = 0;
		for (int i = 0; i < activeModules.Length; i++)
		{
			total += moduleManager.GetSellPrice(activeModules[i].GetModule());
		}
		for (int j = 0; j < passiveModules.Length; j++)
		{
			total += moduleManager.GetSellPrice(passiveModules[j].GetModule());
		}
		return total;
	}
}
