using UnityEngine;

// Animation state that takes over control
public class AnimActionState : BaseFormState
{
    // Action that will take over
    public ActionCategory action = ActionCategory.Attack;
    
    // Overrides.

    // Called when an animation state is entered
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        // Entering this state hands control to the configured action category; leaving it ends
        // that action.
        _form.StartAction(action);
    }

    // Called when an animation state is exited
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
        
        _form.EndAction();
    }
}
