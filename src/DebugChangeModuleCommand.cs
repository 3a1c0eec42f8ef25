/*
 * Debug base that forces one module onto every player. Cycling steps through module values until
 * the subclass accepts one. Applying clears every active and passive slot in each of each player's
 * module states, lets the subclass place the chosen module, and rebuilds modules on the player
 * entity's forms. A scene positioner and capture icon, when found at construction, are also
 * updated.
 */
using UnityEngine;

public abstract class DebugChangeModuleCommand : CycleCommand
{
	protected ModuleEnum _module;
	private DebugCalsatiaPositioner _positioner;
	private ModuleCaptureIcon _moduleCaptureIcon;

	public DebugChangeModuleCommand() : base()
	{
		// Either lookup may find nothing and leave its field null; later uses check for that.
		Object[] positioners = Object.FindObjectsOfType(typeof(DebugCalsatiaPositioner));
		_positioner = positioners.Length != 0 ? (DebugCalsatiaPositioner)positioners[0] : null;
		_moduleCaptureIcon = Object.FindObjectOfType<ModuleCaptureIcon>();
	}

	protected override CommandResultEnum Cycle(int direction)
	{
		do
		{
			_module = _module.Skip(direction);
		}
		while (!IsValid(_module));
		return CommandResultEnum.Ok;
	}

	protected virtual bool IsValid(ModuleEnum module)
	{
		// Empty modules and SubModule are never selectable; subclasses narrow this set further.
		return !module.IsEmpty() && module != ModuleEnum.SubModule;
	}

	public override CommandResultEnum OnCommand(int playerSlot)
	{
		foreach (PlayerState playerState in Managers.GameState.PlayerStates)
		{
			foreach (ModulesState form in playerState.calsatiaModules)
			{
				ReplaceModules(playerState, form);
			}
		}
		if (_positioner != null) _positioner.RepositionAll(_module);
		return CommandResultEnum.Next;
	}

	private void ReplaceModules(PlayerState playerState, ModulesState moduleFormState)
	{
		// Reset modules
		for (int i = 0; i < GameConstants.MaxActiveModules; i++) moduleFormState.activeModules[i].SetModule(ModuleEnum.None, 0);
		for (int i = 0; i < GameConstants.MaxPassiveModules; i++) moduleFormState.passiveModules[i].SetModule(ModuleEnum.None, 0);

		// Placement must follow the reset because the subclass writes only a single slot.
		SetModule(moduleFormState);
		((ActionPlayer)Managers.Players.GetPlayer(playerState.playerSlot, true)).GetEntity().ForEachForm((Form form) =>
		{
			((PlayerForm)form).GetModuleHandler().CreateModules();
		});
		if (_moduleCaptureIcon != null) _moduleCaptureIcon.SetModule(_module);
	}

	protected abstract void SetModule(ModulesState moduleFormState);

	public override string GetSelectedOption()
	{
		return _module.ToString();
	}
}
