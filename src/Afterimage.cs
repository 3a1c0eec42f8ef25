using UnityEngine;

/// <summary>
/// Pooled still copy of a sprite that fades from a start color to an end color (through its
/// ColorExpirable) and then returns to the pool.
/// </summary>
public class Afterimage : PoolObject {
    private ColorExpirable _colorExpirable;

    protected override void Initialize() {
        base.Initialize();
        _colorExpirable = GetComponent<ColorExpirable>(false);
    }

    public void SetColors(Color startColor, Color endColor) {
        EnsureInitialized();
        if (_colorExpirable != null) {
            _colorExpirable.startColor = startColor;
            _colorExpirable.endColor = endColor;
        }
        _renderer.color = startColor;
    }

    public void SetSprite(Sprite sprite) {
        EnsureInitialized();
        _renderer.sprite = sprite;
    }
}
