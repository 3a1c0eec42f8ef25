/// <summary>
/// Debug module picker for the passive slot. Cycling is limited to passive modules, and applying
/// writes the chosen module into the first passive slot after the base class clears every slot.
/// </summary>
public class DebugChangePassiveModuleCommand : DebugChangeModuleCommand
{
	protected override bool IsValid(ModuleEnum module)
	{
		return base.IsValid(module) && module.IsPassive();
	}

	protected override void SetModule(ModulesState moduleFormState)
	{
		moduleFormState.passiveModules[0].SetModule(_module, 0);
	}

	public override string GetName()
	{
		return "Passive Module";
	}

	public override string GetDescription(int playerSlot)
	{
		return "Change all Calsatias' first passive module to " + GetSelectedOption() + ".";
	}
}
