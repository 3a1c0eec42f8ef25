using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Animations;

// Behavior that affects how a form's state machine works
public abstract class BaseFormState : StateMachineBehaviour
{
    // Components
    protected Form _form;

    // Called when an animation state is entered
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        // State machine behaviours are assets with no owner reference, so the Form is looked up
        // lazily from the Animator that triggers them.
        EnsureInitialized(animator);
    }

    // Called when an animation state is exited
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);

        EnsureInitialized(animator);
    }


    // == Initialization ==

    // Called when this state is updated
    protected virtual void EnsureInitialized(Animator animator)
    {
        // Fetch components
        if (_form == null)
        {
            _form = animator.GetComponent<Form>();
        }

        // Flag errors
        if (_form == null)
        {
            // Logged on every enter and exit while the Form is missing, and subclasses would then
            // dereference a null _form.
            Log.Err("Could not find Form in owner '" + animator.name + "' of state '" + name + "'.");
        }
    }
}
