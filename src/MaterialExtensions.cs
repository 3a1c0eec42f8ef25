/*
 * Wraps shader-property access for the game's sprite materials under named helpers. Colorize is
 * the central entry: it routes Replace and Overlay colourisation to separate colour/strength
 * property pairs. The clear helpers, and the crossfade coroutine frame by frame, go through it.
 * Outline, inner-outline, mask-index and indexed colour-swap helpers write their own properties.
 * Only CanSetOutline checks that the shader has the properties before anything is set.
 */
using System.Collections;
using UnityEngine;

public static class MaterialExtensions
{
    /// <summary>
    /// Shader property names that must match the names declared in the shaders that use these
    /// helpers.
    /// </summary>
    private const string MainTextureShaderParam = "_MainTex";
    private const string MaskIndexShaderParam = "_MaskIndex";
    private const string ColorizeColorShaderParam = "_ColorizeColor";
    private const string ColorizeStrengthShaderParam = "_ColorizeStrength";
    private const string OverlayColorShaderParam = "_OverlayColor";
    private const string OverlayStrengthShaderParam = "_OverlayStrength";
    private const string OutlineColorShaderParam = "_OutlineColor";
    private const string OutlineWidthShaderParam = "_OutlineWidth";
    private const string OutlineRoundingShaderParam = "_OutlineRounding";
    private const string InnerOutlineColorShaderParam = "_InnerOutlineColor";
    private const string InnerOutlineWidthShaderParam = "_InnerOutlineWidth";
    /// <summary>
    /// The colour-swap names are prefixes: a slot index is appended to form the full property name.
    /// </summary>
    private const string ColorSwapIn = "_ColorIn";
    private const string ColorSwapOut = "_ColorOut";

    public static void SetMainTexture(this Material material, Texture texture)
    {
        material.SetTexture(MainTextureShaderParam, texture);
    }

    public static Texture GetMainTexture(this Material material)
    {
        return material.GetTexture(MainTextureShaderParam);
    }

    public static void SetMaskIndex(this Material material, int maskIndex)
    {
        material.SetInt(MaskIndexShaderParam, maskIndex);
    }

    /// <summary>
    /// Each colourisation type owns its own colour and strength pair, so a Replace and an Overlay
    /// can be active on the same material together.
    /// </summary>
    public static void Colorize(this Material material, ColorizeType type, Color color, float strength)
    {
        switch (type)
        {
            case ColorizeType.Replace:
                material.SetColor(ColorizeColorShaderParam, color);
                material.SetFloat(ColorizeStrengthShaderParam, strength);
                break;

            case ColorizeType.Overlay:
                material.SetColor(OverlayColorShaderParam, color);
                material.SetFloat(OverlayStrengthShaderParam, strength);
                break;

            // Any type other than Replace or Overlay is only logged and changes nothing. Tint is
            // handled on SpriteRenderer in RendererExtensions before this method is reached.
            default:
                Log.Err($"Invalid material colorize operation: {type}");
                break;
        }
    }

    public static void ClearColorization(this Material material, ColorizeType type)
    {
        // Clearing means white at strength 0; the colour is written too, not only the strength.
        material.Colorize(type, Colors.White, 0);
    }

    public static void ClearColorizations(this Material material)
    {
        material.ClearColorization(ColorizeType.Replace);
        material.ClearColorization(ColorizeType.Overlay);
    }

    /// <summary>
    /// All three outline properties must exist, because SetOutline writes all three without
    /// checking.
    /// </summary>
    public static bool CanSetOutline(this Material material)
    {
        return material.HasProperty(OutlineColorShaderParam) &&
               material.HasProperty(OutlineWidthShaderParam) &&
               material.HasProperty(OutlineRoundingShaderParam);
    }

    public static void SetOutline(this Material material, Color color, int width = 1, float roundness = 1f)
    {
        material.SetColor(OutlineColorShaderParam, color);
        // The integer width is stored as a float property, since SetFloat takes a float.
        material.SetFloat(OutlineWidthShaderParam, width);
        material.SetFloat(OutlineRoundingShaderParam, roundness);
    }

    public static Color GetOutlineColor(this Material material)
    {
        return material.GetColor(OutlineColorShaderParam);
    }

    public static void SetInnerOutline(this Material material, Color color, int width)
    {
        material.SetColor(InnerOutlineColorShaderParam, color);
        material.SetFloat(InnerOutlineWidthShaderParam, width);
    }

    public static void GetColorReplacement(this Material material, int colorIndex, out Color colorIn, out Color colorOut)
    {
        // Index 2 reads "_ColorIn2" and "_ColorOut2"; the in/out pair of a slot is always read and
        // written together.
        colorIn = material.GetColor(ColorSwapIn + colorIndex);
        colorOut = material.GetColor(ColorSwapOut + colorIndex);
    }

    public static void SetColorReplacement(this Material material, int colorIndex, Color colorIn, Color colorOut)
    {
        material.SetColor(ColorSwapIn + colorIndex, colorIn);
        material.SetColor(ColorSwapOut + colorIndex, colorOut);
    }

    /// <summary>
    /// Runs on scaled Time.deltaTime, so the fade stalls while Time.timeScale is 0. A duration of 0
    /// or less skips the loop and applies the end values at once.
    /// </summary>
    public static IEnumerator CrossFadeOverlayCoroutine(this Material material, Color startColor, Color endColor, float startStrength, float endStrength, float duration)
    {
        WaitForEndOfFrame wait = new WaitForEndOfFrame();
        float time = 0;
        while (time < duration)
        {
            // t goes from 0 toward 1 but never reaches it inside the loop. For example, at 0.25 s
            // of a 1 s fade, colour and strength are a quarter of the way.
            float t = time / duration;
            material.Colorize(ColorizeType.Overlay, Color.Lerp(startColor, endColor, t), Mathf.Lerp(startStrength, endStrength, t));
            yield return wait;
            time += Time.deltaTime;
        }
        // Applying the end values after the loop gives an exact final state, whatever the last
        // frame's t was.
        material.Colorize(ColorizeType.Overlay, endColor, endStrength);
    }
}
