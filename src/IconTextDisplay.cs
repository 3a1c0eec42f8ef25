/*
 * A text display with an icon that mirrors horizontally in its flipped layout. Initialize works
 * out the mirrored icon and text positions once from their base local positions. SetFlipped then
 * switches between the two positions and between right and left text alignment.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconTextDisplay : TextDisplay
{
    public Image iconImage;
    [Tooltip("Offset of the text when this is flipped, i.e. when displaying for player 2.")]
    public float flippedTextXOffset;
    private Vector2 _baseIconPosition;
    private Vector2 _flippedIconPosition;

    protected override void Initialize()
    {
        base.Initialize();
        _baseIconPosition = iconImage.transform.localPosition;
        _flippedIconPosition = _baseIconPosition;
        _flippedIconPosition.x *= -1;
        // The mirrored text x is shifted by flippedTextXOffset. For example, a base x of 20 with
        // an offset of 4 gives a flipped x of -16.
        _flippedTextPosition = _baseTextPosition;
        _flippedTextPosition.x *= -1;
        _flippedTextPosition.x += flippedTextXOffset;
    }

    public void SetIcon(Sprite iconSprite)
    {
        iconImage.sprite = iconSprite;
    }

    public override void SetFlipped(bool flipped)
    {
        base.SetFlipped(flipped);
        iconImage.transform.localPosition = flipped ? _flippedIconPosition : _baseIconPosition;
        textDisplay.alignment = flipped ? TextAnchor.MiddleRight : TextAnchor.MiddleLeft;
    }
}
