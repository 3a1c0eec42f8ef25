/*
 * Stands for one module per character form and is never bound to a form itself. Popping from the
 * pool returns the submodule that matches the form, and the overrides that would run on a live
 * instance throw. Preload forwards to every submodule. Icons for player and codex slots come from
 * the submodule for the slot's form.
 */
using System;
using UnityEngine;

public class CompositeModule : ActiveModule
{
	[ArrayElementTitle("form")]
	public FormModule[] submodules;

	protected override void Preload(PoolManager pool, int instances = -1)
	{
		for (int i = 0; i < submodules.Length; ++i)
		{
			submodules[i].module.EnsurePreloaded(pool, instances);
		}
	}

	public override BaseModule PopFromPool(PoolManager pool, Transform parent, PlayerForm character)
	{
		BaseModule subModule = null;
		// The first matching form wins. If no form matches, subModule stays null and that null is
		// passed to the pool.
		for (int i = 0; i < submodules.Length && subModule == null; ++i)
		{
			if (submodules[i].form == character.formType)
			{
				subModule = submodules[i].module;
			}
		}
		return pool.PopFromPool<BaseModule>(subModule, parent, character != null, true);
	}

	private ActiveModule GetSubModule(FormType form)
	{
		ActiveModule subModule = null;
		for (int i = 0; i < submodules.Length && subModule == null; ++i)
		{
			if (submodules[i].form == form)
			{
				subModule = submodules[i].module;
			}
		}
		return subModule;
	}

	public override void SetPlayerForm(PlayerFormModuleHandler moduleHandler, PlayerForm character, int moduleIndex, bool isPassive = false)
	{
		// Binding always throws; only the popped submodule ever gets a form.
		throw new NotImplementedException("Composite modules should never be instantiated");
	}

	protected override float GetInvulnerabilityTime()
	{
		throw new NotImplementedException("Composite modules should never be instantiated");
	}

    public override Sprite GetModuleIcon(ModuleSlot moduleSlot, bool large)
    {
        Sprite icon = null; 
        // Player and codex slots show the icon for their form, while other locations, such as the
        // shop, use the composite's own icons.
        if (moduleSlot.IsPlayerModuleSlot()
               || moduleSlot.location == ModuleLocationEnum.Codex)
        {
            ActiveModule module = GetSubModule(moduleSlot.characterForm);
            if (module != null)
            {
                icon = module.GetModuleIcon(moduleSlot, large);
            }
            else
            {
                Log.Err("Could not find submodule of " + moduleType +" for character form " + moduleSlot.characterForm);
            }
        }
        else
        {
            icon = base.GetModuleIcon(moduleSlot, large);
        }
        return icon;
    }

	[Serializable]
	public class FormModule
	{
		public FormType form;
		public ActiveModule module;
	}
}
