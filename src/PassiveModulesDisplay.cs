/*
 * Lays out one row of passive module slots, one per GameConstants.MaxPassiveModules, and gives the
 * base display the slot count, spacing and size it uses to place each slot icon and fill it from
 * the module state.
 */
using UnityEngine;

public class PassiveModulesDisplay : BaseModulesDisplay
{
	private const float ModuleXSeparation = 24f;
	private const float ModuleYSize = 22f;
	private const float ExtraMarginX = 4f;

	/// <summary>
	/// Width is 24 units per passive module slot. Height adds the absolute vertical
	/// InactiveFormOffset, so icons shifted by that offset still fall inside the reported size.
	/// </summary>
	private static readonly Vector2 UISize = new Vector2(
		ModuleXSeparation * GameConstants.MaxPassiveModules,
		ModuleYSize + Mathf.Abs(InactiveFormOffset.y));

	protected override int GetModuleCount()
	{
		return GameConstants.MaxPassiveModules;
	}

	protected override float GetModuleXSeparation()
	{
		return ModuleXSeparation;
	}

	public override Vector2 GetSize()
	{
		return UISize;
	}

	protected override void UpdateModule(ModulesState state, int formIndex, int moduleIndex)
	{
		// The passive module list is indexed only by moduleIndex, so the icon at a given slot
		// shows the same module for every form.
		_moduleIcons[formIndex][moduleIndex].SetModuleSlot(state.passiveModules[moduleIndex]);
	}

	public override float GetEdgeMarginX()
	{
		return base.GetEdgeMarginX() + ExtraMarginX;
	}
}
