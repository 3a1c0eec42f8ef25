using UnityEngine;

// Animation state that transitions to flipovers
public class AnimFlipState : BaseFormState
{
    // Overrides.

    // Called when an animation state is exited
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);

        // The flip state ends when its animation state is exited.
        _form.SetState(PhysicalStateEnum.Flipping, false);
    }
}
