/*
 * Reads numbered input and output color pairs from a material, then repaints textures pixel by
 * pixel. Each pixel that matches an input color gets the paired output color. The constructor
 * builds the two parallel lists once, and PaletteSwap returns a new point-filtered texture,
 * leaving the source texture untouched.
 */
using System.Collections.Generic;
using UnityEngine;

public class TexturePaletteSwapper {

  private const string ColorInParameter = "_ColorIn";
  private const string ColorOutParameter = "_ColorOut";
  private const float MaxAcceptableColorDifference = 0.001f;
  private List<Color> _originalColors = new List<Color>();
  private List<Color> _replacementColors = new List<Color>();

  public TexturePaletteSwapper(Material material) {
    bool stop = false;
    int index = 0;
    // Probes index 0, 1, 2 and so on, and stops at the first missing _ColorIn property, so a gap
    // in numbering ends the scan.
    while (!stop) {
      if (!material.HasProperty(ColorInParameter + index)) {
        stop = true;
      } else {
        Color inColor = material.GetColor(ColorInParameter + index);
        Color outColor = material.GetColor(ColorOutParameter + index);
        // The first pair for a repeated input color wins, and pairs that map a color to itself are
        // dropped, so both lists stay the same length.
        if (!_originalColors.Contains(inColor)) {
          if (inColor != outColor) {
            _originalColors.Add(inColor);
            _replacementColors.Add(outColor);
          }
        }
      }
      index++;
    }
  }

  public Texture2D PaletteSwap(Texture2D original) {
    Texture2D swappedTexture = new Texture2D(original.width, original.height, TextureFormat.ARGB32, false);
    swappedTexture.filterMode = FilterMode.Point;

    // Iterate through every pixel in the original sprite
    for (int x = 0; x < original.width; x++) {
      for (int y = 0; y < original.height; y++) {
        // Draw the new pixel in its place
        swappedTexture.SetPixel(x, y, PaletteSwap(original.GetPixel(x, y)));
      }
    }
    swappedTexture.Apply();
    return swappedTexture;
  }

  private Color PaletteSwap(Color color) {
    Color swappedColor = color;
    bool swapped = false;
    // Stops at the first match, and unmatched colors pass through unchanged.
    for (int i = 0; i < _originalColors.Count && !swapped; i++) {
      if (SameColor(color, _originalColors[i])) {
        swappedColor = _replacementColors[i];
        swapped = true;
      }
    }
    return swappedColor;
  }

  private bool SameColor(Color color1, Color color2) {
    // Sums the absolute channel differences, alpha included. For example, 0.0004 in red plus
    // 0.0004 in green gives 0.0008, which is under 0.001, so the colors match.
    return (Mathf.Abs(color1.r - color2.r) + Mathf.Abs(color1.g - color2.g)
      + Mathf.Abs(color1.b - color2.b) + Mathf.Abs(color1.a - color2.a)) < TexturePaletteSwapper.MaxAcceptableColorDifference;
  }
}
