/*
 * Lets a sprite renderer opt out of effects applied through it. Material changes, tints and
 * outlines reach it only when the matching inherit flag is set, while visibility always applies.
 */
using UnityEngine;

[System.Serializable]
public partial class SubRenderer : SafeBehaviour {
    public bool inheritTint = true;
    public bool inheritDepth = true;
    public bool inheritMaterial;

    /// <summary>
    /// Calls EnsureInitialized before returning _renderer, so the methods below can use it before
    /// initialization has run.
    /// </summary>
    public SpriteRenderer GetRenderer() {
        EnsureInitialized();
        return _renderer;
    }

    public override void SetMaterial(Material material) {
        if (inheritMaterial) {
            base.SetMaterial(material);
        }
    }

    public void Colorize(ColorizeType type, Color color, float strength) {
        if (inheritTint) {
            GetRenderer().Colorize(type, color, strength);
        }
    }

    public void SetOutline(Color color, int width, float roundness = 1) {
        if (inheritTint) {
            GetRenderer().material.SetOutline(color, width, roundness);
        }
    }

    public void SetVisible(bool visible) {
        GetRenderer().enabled = visible;
    }
}
