/*
 * Ties clip playback to actor actions: playing a clip starts an action on the sibling BaseActor,
 * and ending an animation that is still running ends that action.
 */
using UnityEngine;

public class ActorAnimationController : AnimationController
{
    protected BaseActor _actor;

    protected override void Initialize()
    {
        base.Initialize();
        _actor = GetComponent<BaseActor>();
    }

    public virtual float AnimateAction(ActionCategory action, AnimationClip clip, float speed, bool loop = false, float startTime = 0f)
    {
        if (clip != null)
        {
            // A clung actor is halted first, with velocity zeroed after hit stop and movement
            // cleared, before its action starts.
            if (_actor.IsClung())
            {
                _actor.SetVelocity(Vector2.zero, HitStopInteractionEnum.ApplyAfterHitStop);
                _actor.SetMoving(false);
            }
            _actor.StartAction(action);
        }
        _actor.ResetColliders();
        return Animate(clip, speed, loop, startTime);
    }

    public override void EndAnimation(bool cancelled)
    {
        if (!AnimStateExtensions.IsStopped(GetAnimationState()))
        {
            _actor.EndAction();
        }
        base.EndAnimation(cancelled);
    }
}
