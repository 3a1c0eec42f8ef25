/*
 * On Awake, destroys this component and skips base setup when Managers.ShouldKeep rejects it.
 */
using UnityEngine;

public abstract class BasePersistentManager : BaseManager
{
    protected override void Awake()
    {
        if (!Managers.ShouldKeep(this))
        {
            Destroy(this);
            return;
        }

        base.Awake();
    }
}
