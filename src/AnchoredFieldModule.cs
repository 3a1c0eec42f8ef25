/*
 * Deploys a pooled field attached to one of the form's module anchors. The anchor is chosen by
 * anchorType and resolved once in SetPlayerForm.
 */
using UnityEngine;

public class AnchoredFieldModule : AnimatedActiveModule
{
	[Tooltip("Field deployed by this module.")]
	public Field fieldPrefab;

	[Tooltip("Character animation to perform when shooting.")]
	public ModuleAnimType animationType;

	[Tooltip("Where should the field be anchored to?")]
	public ModuleAnchorType anchorType;

	private ModuleAnchor _anchor;

	public override ModuleAnimType GetAnimationType()
	{
		return animationType;
	}

	public override void SetPlayerForm(PlayerFormModuleHandler moduleHandler, PlayerForm character, int moduleIndex, bool isPassive = false)
	{
		base.SetPlayerForm(moduleHandler, character, moduleIndex, isPassive);
		_anchor = moduleHandler.GetAnchor(anchorType);
	}

	protected override void Activate()
	{
		base.Activate();
		Field field = _pool.PopFromPool<Field>(fieldPrefab);
		// If the pool returns null, nothing is deployed. Otherwise the field takes the entity as
		// its damage source, is initialised at the anchor, and then follows it.
		if (field != null)
		{
			field.SetDamage(null, _entity);
			field.Init(_anchor);
			field.AnchorTo(_anchor);
		}
	}
}
