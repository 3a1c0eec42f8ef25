/*
 * Swaps the attack phase for a temporary ultimate form, popped once at Initialize and tied to this
 * entity and its current form index.
 */
using UnityEngine;

public class UltimateTransformController : UltimateController
{
    [Tooltip("Form that the player changes into, temporarily, during the ultimate.")]
    public UltimatePlayerForm ultimateFormPrefab;

    UltimatePlayerForm _ultimateForm;
    PlayerForm _oldForm;

    protected override void Preload(PoolManager pool, int instances = -1)
    {
        base.Preload(pool);
        ultimateFormPrefab.EnsurePreloaded(pool, GameConstants.SmallPreloadAmount);
    }

    protected override void Initialize()
    {
        base.Initialize();

        _ultimateForm = Managers.Pool.PopFromPool(ultimateFormPrefab, null, false, false);
        _ultimateForm.SetEntity(_entity);
        //overwrite in case it changed without letting the ultimate formPrefab know
        _ultimateForm.SetFormIndex(_form.GetFormIndex());
    }

    protected override void UltimateAttack()
    {
        _ultimateForm.Activate();
    }
}
