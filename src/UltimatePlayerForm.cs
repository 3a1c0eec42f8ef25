/*
 * Base for temporary player ultimate forms. Activate swaps this form in through ChangeSpecialForm
 * and keeps the returned old form, which supplies the module handler; FinishForm stops this form,
 * reverts to the old form and retracts the ultimate.
 */
using UnityEngine;

public abstract class UltimatePlayerForm : PlayerForm
{
    protected PlayerForm _oldForm;

    public virtual void Activate()
    {
        // Must run before GetModuleHandler or FinishForm, since both use the stored old form.
        _oldForm = _playerEntity.ChangeSpecialForm(this);
    }

    public override PlayerFormModuleHandler GetModuleHandler()
    {
        return _oldForm.GetModuleHandler();
    }

    protected virtual void FinishForm()
    {
        SetVelocity(Vector2.zero, HitStopInteractionEnum.ApplyAfterHitStop);
        GetPlayerEntity().RevertSpecialForm();
        _oldForm.RetractUltimate();
    }

    public override void InstantKill()
    {
    }

    public override void DampSubmergedSpeed()
    {
    }

    public override void CapUnderwaterSpeed()
    {
    }

    public override bool IsSpecialForm()
    {
        return true;
    }
}
