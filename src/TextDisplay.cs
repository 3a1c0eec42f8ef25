/*
 * Keeps a fixed size of the text rect's width by 15, captured at initialization. When flipped, the
 * text moves left by that width, so a 60-wide text at local x 0 moves to x -60.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextDisplay : BaseDisplay
{
    public Text textDisplay;

    protected Vector2 _size;
    protected Vector2 _baseTextPosition;
    protected Vector2 _flippedTextPosition;

    protected override void Initialize()
    {
        base.Initialize();
        float width = textDisplay.rectTransform.sizeDelta.x;
        _size = new Vector2(width, 15);
        _baseTextPosition = textDisplay.transform.localPosition;
        _flippedTextPosition = _baseTextPosition + Vector2.left * width;
    }

    public void SetText(string text)
    {
        textDisplay.text = text;
    }
    
    public override void SetFlipped(bool flipped)
    {
        base.SetFlipped(flipped);
        textDisplay.transform.localPosition = flipped ? _flippedTextPosition : _baseTextPosition;
    }

    public override Vector2 GetSize()
    {
        return _size;
    }
}
