/*
 * Deploys a pooled field at the form's centre, attached to the form, during a Command animation;
 * if the pool returns null, nothing is deployed.
 */
using UnityEngine;

public class FieldModule : AnimatedActiveModule
{
    public Field fieldPrefab;

    public override ModuleAnimType GetAnimationType()
    {
        return ModuleAnimType.Command;
    }

    protected override void Activate()
    {
        base.Activate();

        Field field = _pool.PopFromPool<Field>(fieldPrefab);
		if (field != null)
		{
			field.SetDamage(null, _entity);
        	field.Init(_playerForm.GetCenter());
        	field.AnchorTo(_playerForm);
		}
    }
}
