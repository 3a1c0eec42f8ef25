using UnityEngine;

// Animation state that completes the animation if the action is complete
public class AnimShapeshiftState : AnimActionState
{
    // Called when an animation state is exited
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);

        // Runs after the base exit has already ended the action.
        _form.OnShapeshiftComplete();
    }
}
