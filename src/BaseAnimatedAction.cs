/*
 * Action whose length is that of an animation. Perform starts the clip from GetAnimation at the
 * form's speed factor and listens to the animation controller. The action ends when the controller
 * reports a stopped state, counted as cancelled if that state is Cancelled. With no clip it ends
 * at once, and OnEnded removes the listener, so each performance subscribes once.
 */
using UnityEngine;

public abstract class BaseAnimatedAction : BaseAction
{
    protected AnimationManager _animationManager;
    protected BaseActionsController _actionsController;
    protected ActorAnimationController _animationController;
	protected AnimationClip _currentAnimation;

	protected override void Initialize()
	{
		base.Initialize();
		_actionsController = GetComponentInParent<BaseActionsController>();
		_animationController = _form.GetComponent<ActorAnimationController>();
		_animationManager = Managers.Animation;
    }

	public override void Perform()
	{
		base.Perform();
		// The listener is removed again in OnEnded, including the immediate end when there is no
		// clip.
		_animationController.stateChanged += AnimationStateChanged;
		_currentAnimation = GetAnimation();
		if (_currentAnimation != null)
		{
			AnimateAction(_form.GetSpeedFactor());
		}
		else
		{
			OnEnded(false);
		}
	}

	protected virtual void AnimateAction(float speed)
	{
		_animationController.AnimateAction(ActionCategory.Attack, _currentAnimation, speed, IsLoopingAnimation());
	}
	
	private void AnimationStateChanged(AnimState oldState, AnimState newState)
	{
        // A Stopping state only logs mismatches and never ends the action; only the stopped states
        // below end it.
        if (newState == AnimState.Stopping)
        {
            var anim = _animationController.GetCurrentAnimation();
            if (!_isPerformingNow)
            {
                Log.Err("Trying to stop action not currently being performed. Current action is " + name + "; tried to stop animation " + anim);
            }
            if (anim != _currentAnimation)
            {
                Log.Err("Trying to stop unexpected animation. Current action is " + name + " with animation " + _currentAnimation + "; tried to stop animation " + anim);
                return;
            }
			return;
        }
        if (newState.IsStopped())
		{
			OnEnded(newState == AnimState.Cancelled);
		}
	}

    protected override void OnEnded(bool cancelled)
    {
        _animationController.stateChanged -= AnimationStateChanged;
        _currentAnimation = null;
        base.OnEnded(cancelled);
    }

	protected abstract AnimationClip GetAnimation();

	protected abstract AnimationClip GetGroundAnimation();

	protected virtual bool IsLoopingAnimation()
	{
		return false;
	}

}
