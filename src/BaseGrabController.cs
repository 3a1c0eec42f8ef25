using System.Collections.Generic;
using UnityEngine;

// Manages grab attacks
public abstract class BaseGrabController : Preloadable
{
    // Component of the actor responsible for grabbing
    [Tooltip("Grab debuff that this attack applies.")]
    public GrabDebuff grabDebuffPrefab;
    
    // Object that will serve as the grip
    [Tooltip("Place the grabbed object is attached to.")]
    public GameObject grip;

    // Components
    protected GrabDebuff _grabDebuff;

    // Owner
    protected IDamageSource _owner;

    
    // == Preloading ==

    // Ensures that assets are preloaded
    protected override void Preload(PoolManager pool, int instances = -1)
    {
        base.Preload(pool);

        grabDebuffPrefab.EnsurePreloaded(pool, instances);
    }


    // == Behavior ==

    // A check to be made before attempting to grab something, to avoid running duplicate grabs
    public GrabDebuff TryGrab(IDamageable grabbed)
    {
        // Check if not already grabbing
        if (!IsGrabbing())
        {
            // Only actors can be grabbed
            if (grabbed is ActorEntity actor)
            {
                // Check if this actor form is susceptible to being grabbed
                if (actor.GetActiveForm().CanBeGrabbed(_owner))
                {
                    // Grab
                    Grab(actor);
                }
            }
        }
        // Returns the existing debuff when already grabbing, or null when the grab was refused.
        return _grabDebuff;
    }

    // Attempts to grab something
    private void Grab(ActorEntity grabbed)
    {
        // Create grab debuff
        _grabDebuff = (GrabDebuff)grabDebuffPrefab.CopyAndApply(_owner, grabbed);

        // Check if successful
        if (_grabDebuff != null)
        {
            // Report grab event
            _grabDebuff.SetGrabController(this);
            
            // Notify
            Managers.Achievements.OnGrabbed(_owner, grabbed);
        }
    }

    // Checks if something is being currently grabbed
    public bool IsGrabbing()
    {
        return _grabDebuff != null;
    }

    // Removes the grab debuff from the target
    public void ReleaseGrab(bool removeDebuff = true)
    {
        // Check if something is grabbed
        if (_grabDebuff != null)
        {
            // Leave target state
            var target = _grabDebuff.GetTarget();
            // An inactive target is skipped, but the debuff is still removed and the reference
            // cleared.
            if (target.IsActive())
            {
                target.SetState(PhysicalStateEnum.Grabbed, false);
                // Releasing sets the target as thrown with zero velocity so it falls instead of
                // staying attached.
                target.SetThrown(true, GetThrower(), Vector2.zero, false);
            }

            // Remove debuff if desired
            if (removeDebuff)
            {
                _grabDebuff.Remove(RemoveReasonEnum.Dependency);
            }
            _grabDebuff = null;
        }
    }

    // Updates the owner
    public void SetOwner(IDamageSource owner)
    {
        _owner = owner;
    }

    // Obtains the ultimate entity behind this grab controller
    protected abstract IDamageSource GetThrower();


    // == ISourcedComponent implementation ==

    // Gets the direct faction that owns this component
    public virtual FactionEnum GetFaction()
    {
        return _owner.GetFaction();
    }

    // Transfers the grab contents to another grab controller
    public void TransferGrabbed(BaseGrabController other)
    {
        if (_grabDebuff != null)
        {
            if (other.IsGrabbing())
            {
                other.ReleaseGrab();
            }
            _grabDebuff.SetGrabController(other);
            other._grabDebuff = _grabDebuff;
            _grabDebuff = null;
        }
    }
}
