/*
 * Acts as a chain boomerang that grabs what it attaches to and hands the catch to the shooter's
 * grab controller when it comes back. On each shot, the receiving controller is looked up from the
 * gun's ancestors, and the whip's own controller takes the gun's emplacement as its owner. Warping
 * is disabled, and the base hit effect is suppressed.
 */
using UnityEngine;

public class Whip : ChainBoomerang
{
    private BaseGrabController _grabController;
    private BaseGrabController _parentGrabController;

    protected override void Initialize()
    {
        base.Initialize();
        _grabController = GetComponent<BaseGrabController>();
    }

    public override void ShootFrom(BaseGun gun, Vector2 direction)
    {
        base.ShootFrom(gun, direction);
        // Stored for Remove, which transfers anything grabbed to this controller.
        _parentGrabController = gun.gameObject.GetComponentInParent<BaseGrabController>();
        _grabController.SetOwner(gun.GetEmplacement());
    }

    protected override void OnContact(GameObject other, OnContactEnum onContact)
    {
        base.OnContact(other, onContact);

        // Only attach contacts try a grab; other contact kinds just run the base handling.
        if ((onContact == OnContactEnum.Attach) && (_grabController != null))
        {
            ITarget target = other.GetTarget();
            _grabController.TryGrab(target);
        }
    }

    protected override void HitEffect()
    {
        // This is done in ChainBoomerang when a throwable object is attached. Don't want to do it ape-shit happens with
        // the grabbed enemy.
    }

    public override void Remove(RemoveReasonEnum reason)
    {
        // Only a return hands the grabbed target over, and the handover runs before base.Remove.
        if (reason == RemoveReasonEnum.Returned)
        {
            _grabController.TransferGrabbed(_parentGrabController);
        }
        base.Remove(reason);
    }

    public override bool CanWarp()
    {
        // The whip never warps, whatever the base class allows.
        return false;
    }
}
