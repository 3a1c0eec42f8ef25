using UnityEngine;

/// <summary>
/// Queries about what an animator's controller holds.
/// </summary>
public static class AnimatorExtensions
{
    public static bool HasAnimationParameter(this Animator animator, string parameterName)
    {
        AnimatorControllerParameter[] parameters = animator.parameters;
        for (int i = 0; i < parameters.Length; i++)
        {
            if (parameters[i].name == parameterName)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Whether the controller (after overrides) plays the clip.
    /// </summary>
    public static bool HasAnimation(this Animator animator, AnimationClip clip)
    {
        RuntimeAnimatorController controller = animator.runtimeAnimatorController;
        if (controller == null || clip == null)
        {
            return false;
        }
        return System.Array.IndexOf(controller.animationClips, clip) >= 0;
    }
}
