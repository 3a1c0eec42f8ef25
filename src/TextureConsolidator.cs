using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Combines several different sprites into one, reducing drawcalls and rendertextures.
/// Enables the creation of elaborate background details that are "free" in terms of performance.
/// </summary>
public class TextureConsolidator : SafeBehaviour {

  /// <summary>
  /// Each entry pairs with the renderer at the same index in _renderers. Both lists are filled and
  /// cleared together.
  /// </summary>
  List<PoolObject> _objs = new List<PoolObject>();
  List<SpriteRenderer> _renderers = new List<SpriteRenderer>();
  /// <summary>
  /// Pixel bounds of all registered sprites, relative to this object, at 10 pixels per world unit.
  /// </summary>
  Texture2D _texture;
  Rect _textureRect;

  /// <summary>
  /// Registers a sprite to be consolidated into a single texture.
  /// </summary>
  /// <param name="renderer">The renderer of the sprite to be consolidated.</param>
  public void AddSprite(PoolObject obj, SpriteRenderer renderer) {
    EnsureInitialized();
    if (renderer != null && renderer.sprite != null) {
      // Determine the texture's top left offset relative to the TextureConsolidator
      Vector2i localPixelOffset = GetPixelOffset(renderer);
      Rect textureRect = renderer.sprite.rect;
      // Centre the sprite rect on its pixel offset so min and max are in consolidator space.
      textureRect.center = localPixelOffset;
      if (_renderers.Count == 0) {
        // The first sprite seeds the bounds. Merging with an uninitialised rect would wrongly
        // include the origin.
        _textureRect = textureRect;
      } else {
        _textureRect.min = Vector2.Min(_textureRect.min, textureRect.min);
        _textureRect.max = Vector2.Max(_textureRect.max, textureRect.max);
      }
      _renderers.Add(renderer);
      _objs.Add(obj);
    }
  }

  /// <summary>
  /// Builds a texture containing all the previously registered sprites.
  /// </summary>
  public void ConsolidateSprites() {
    if (_renderers.Count > 0) {
      _renderer.SetZ(_renderers[0], 0);
      _renderer.sharedMaterial = _renderers[0].sharedMaterial;
      _renderer.color = _renderers[0].color;

      // Determine the size of the consolidated texture.
      Vector2i textureSize = (Vector2i) _textureRect.size;
      // Round texture size up to the nearest multiple of 8 to avoid graphical glitches.
      textureSize = ((textureSize / 8) + Vector2i.one) * 8;

      // Get the position of this gameobject relative to the root of the texture
      _renderer.SetLocalPosition(_textureRect.center * SpaceConstants.UnitsPerPixel);
      _texture = new Texture2D(textureSize.x, textureSize.y, TextureFormat.RGBA32, false);
      // The default Color array is all zero, so the texture starts fully transparent before
      // blending.
      _texture.SetPixels(new Color[textureSize.x * textureSize.y]);
      _texture.filterMode = FilterMode.Point;

      for (int i = 0; i < _renderers.Count; i++) {
        _texture.BlendSprite(_renderers[i], GetPixelOffset(_renderers[i]));
      }
      _texture.Apply();
      _renderer.sprite = Sprite.Create(_texture, new Rect(Vector2.zero, textureSize), Vector2.one / 2f, SpaceConstants.PixelsPerUnit);
      for (int i = 0; i < _objs.Count; i++) {
        // The source objects are removed only after their pixels are in the texture, then the
        // queues are emptied.
        _objs[i].Remove(RemoveReasonEnum.Consolidation);
      }
      _objs.Clear();
      _renderers.Clear();
    }
  }

  /// <summary>
  /// Offset from this game object's transform to the sprite's transform.
  /// </summary>
  Vector2i GetPixelOffset(SpriteRenderer sprite) {
    return (Vector2i)((Vector2)(sprite.transform.position - _renderer.transform.position) * SpaceConstants.PixelsPerUnit);
  }
}
