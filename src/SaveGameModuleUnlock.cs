/*
 * Serializable save record of one module and its unlock state.
 */
using System;

[Serializable]
public class SaveGameModuleUnlock
{
	public ModuleEnum module;
	public UnlockStateEnum unlockState;
}
