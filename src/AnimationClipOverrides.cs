/*
 * Holds original-to-replacement clip pairs read from an override controller, swaps replacements by
 * matching the original clip's name, and reports whether anything changed so callers can skip
 * reapplying.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationClipOverrides : List<KeyValuePair<AnimationClip, AnimationClip>>
{
    public AnimationClipOverrides(AnimatorOverrideController controller) : base(controller.overridesCount)
    {
        controller.GetOverrides(this);
    }

    public bool Override(AnimationClip original, AnimationClip replacement)
    {
        bool changed = false;
        // Matching is by clip name, not reference; a missing original is logged and returns false.
        int index = FindIndex(x => x.Key.name.Equals(original.name));
        if (index == -1)
        {
            Log.Err(string.Concat("Clip not found: could not override it.", original.name));
        }
        else if (this[index].Value == null || !this[index].Value.name.Equals(replacement.name))
        {
            this[index] = new KeyValuePair<AnimationClip, AnimationClip>(this[index].Key, replacement);
            changed = true;
        }
        return changed;
    }
}
