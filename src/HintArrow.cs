/*
 * Arrow image for a hint that swaps its sprite to match a direction. The serialized table starts
 * with one entry each for five directions, and SetDirection takes the sprite from the first
 * matching entry. GetImage ensures initialization first, so the cached Image exists even when it
 * is asked for early.
 */
using UnityEngine;
using UnityEngine.UI;
using Utils.Components;
using Utils.Data;

public class HintArrow : SafeBehaviour
{
    [ArrayElementTitle("direction")]
    public DirectionSprite[] directionSprites = new[]
    {
        new DirectionSprite(Direction.Up),
        new DirectionSprite(Direction.UpForward),
        new DirectionSprite(Direction.Forward),
        new DirectionSprite(Direction.DownForward),
        new DirectionSprite(Direction.Down)
    };
    private Image _image;

    protected override void Initialize()
    {
        base.Initialize();
        _image = GetComponent<Image>();
    }

    public void SetDirection(Direction direction)
    {
        Sprite sprite = null;
        // The search stops at the first matching entry with a non-null sprite. A matching entry
        // without a sprite lets the search go on to later matches. A direction with no usable
        // entry leaves the image without a sprite.
        for (int n = 0; n < directionSprites.Length && sprite == null; n++)
        {
            if (directionSprites[n].direction == direction)
            {
                sprite = directionSprites[n].sprite;
            }
        }
        _image.sprite = sprite;
    }

    public Image GetImage()
    {
        EnsureInitialized();
        return _image;
    }

    [System.Serializable]
    public class DirectionSprite
    {
        public Direction direction;
        public Sprite sprite;

        public DirectionSprite(Direction direction)
        {
            this.direction = direction;
        }
    }
}
