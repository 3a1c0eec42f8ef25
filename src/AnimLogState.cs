using UnityEngine;

// Animation state used for debugging purposes
public class AnimLogState : BaseFormState
{
    // Name of this state
    public string stateName;
    
    // Overrides.

    // Called when an animation state is entered
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        // Logs only the configured name, so states must have stateName set to be told apart.
        Log.Debug(_form.name + " entered animation state '" + stateName + "'.");
    }

    // Called when an animation state is exited
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);

        Log.Debug(_form.name + " exited animation state '" + stateName + "'.");
    }
}
