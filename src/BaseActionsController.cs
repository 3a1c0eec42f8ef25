using UnityEngine;
using UnityEngine.Events;

// Controls which actions to perform
public abstract class BaseActionsController : Preloadable
{
    // Array of all possible actions
    public BaseAction[] actions;

    // Components
    protected Form _form;

    // State
    private IAction _currentAction;

    // Ensures that assets are preloaded
    protected override void Preload(PoolManager pool, int instances = -1)
    {
        for (var i = 0; i < actions.Length; ++i)
        {
            actions[i].EnsurePreloaded(pool);
        }
    }


    // == Lifecycle ==

    // Initializes values
    protected override void Initialize()
    {
        base.Initialize();

        // Get components
        _form = GetComponentInParent<Form>();

        // Subscribe to events
        _form.GetComponent<AnimationEventRelay>().onAnimationEvent += OnAnimationEvent;

        var groundable = _form.GetGroundable();
        if (groundable != null)
        {
            groundable.onGroundedChange += OnGroundedChange;
        }
    }

    // Called when the form relays an animation event
    private void OnAnimationEvent(AnimationEventEnum animEvent, AnimEventParams parameters)
    {
        switch (animEvent)
        {
            case AnimationEventEnum.Shoot:
            {
                // Assumes a current action exists; shoot events fired before any action was chosen
                // would dereference null.
                _currentAction.Shoot(parameters.intParam);
                break;
            }
            case AnimationEventEnum.FreeShoot:
            {
                _currentAction.Shoot(parameters.intParam, true);
                break;
            }
        }
    }


    // Checks all actions, returning true as soon as one is doable
    public bool DoPhysicsUpdate()
    {
        var result = false;
        if (_form.CanAct(ActionCategory.Attack))
        {
            // Actions are checked in array order and only the first one that should perform runs
            // each update.
            _currentAction = null;
            for (var i = 0; i < actions.Length && _currentAction == null; ++i)
            {
                if (actions[i].ShouldPerform())
                {
                    _currentAction = actions[i];
                    _currentAction.Perform();
                    result = true;
                }
            }
        }
        return result;
    }


    // Called when the groundable triggers an event
    public void OnGroundedChange(bool grounded, bool react)
    {
        if (_currentAction != null)
        {
            _currentAction.OnGroundedChange(grounded, react);
        }
    }
}
