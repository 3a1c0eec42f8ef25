using UnityEngine;

// Manages grab attacks
public class ActorGrabController : BaseGrabController
{
    [Tooltip("Speed that objects are thrown at.")]
    public float throwSpeed = 20f;

    private ActorEntity _entity;

    // == Initialization ==

    // Initializes the component
    protected override void Initialize()
    {
        base.Initialize();

        _entity = gameObject.GetFormEntity();
        SetOwner(_entity);

        // Subscribe to animation events from the form
        var relay = GetComponentInParent<AnimationEventRelay>();
        relay.onAnimationEvent += OnAnimationEvent;
    }


    // == Events and behaviors ==

    // Called when an animation event fires
    public void OnAnimationEvent(AnimationEventEnum action, AnimEventParams parameters)
    {
        // Only throws while holding something; throw events without a grab are ignored.
        if (action == AnimationEventEnum.Throw && _grabDebuff != null)
        {
            // Retrieve the angle of the toss, which is relative to the  direction the form faces
            var angle = parameters.intParam;

            // Calculate throw speed vector
            var throwVelocity = throwSpeed * DirectionUtils.AngleToUnaryVector(angle);
            if (!_entity.IsFacingRight())
            {
                // Angles are relative to facing direction, so the horizontal component is mirrored
                // when facing left.
                throwVelocity.x *= -1f;
            }

            // Toss thrown object
            var target = _grabDebuff.GetTarget();
            // The target is fetched before releasing, since release clears the debuff reference.
            ReleaseGrab();
            target.SetThrown(true, _entity, throwVelocity, true);
        }
    }


    // == ISourcedComponent implementation ==

    // Gets the direct faction that owns this component
    public override FactionEnum GetFaction()
    {
        return _entity.GetFaction();
    }

    // Obtains the ultimate entity behind this grab controller
    protected override IDamageSource GetThrower()
    {
        return _entity;
    }
}
