/// <summary>
/// Debug module picker for the active slot. Cycling is limited to active modules, and applying
/// writes the chosen module into active slot index 1 after the base class clears every slot.
/// </summary>
public class DebugChangeActiveModuleCommand : DebugChangeModuleCommand
{
	protected override bool IsValid(ModuleEnum module)
	{
		return base.IsValid(module) && module.IsActive();
	}

	protected override void SetModule(ModulesState moduleFormState)
	{
		moduleFormState.activeModules[1].SetModule(_module, 0);
	}

	public override string GetName()
	{
		return "Active Module (R)";
	}

	public override string GetDescription(int playerSlot)
	{
		return "Change all Calsatias' active module (right) to " + GetSelectedOption() + ".";
	}
}
