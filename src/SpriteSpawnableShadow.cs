/*
 * A shadow sprite that follows another SpriteRenderer. SetSprite must come first: it stores that
 * renderer, matches the shadow's width to the sprite, and offsets the shadow to the sprite's
 * bottom center plus an extra offset.
 */
using UnityEngine;

public class SpriteSpawnableShadow : PoolObject
{
	private SpriteRenderer _objectRenderer;
	private Vector2 _extraOffset;
	
	public void SetSprite(SpriteRenderer renderer, Vector2 extraOffset)
	{
		_objectRenderer = renderer;
		Bounds bounds = _objectRenderer.sprite.GetSpriteBounds();

		_extraOffset = extraOffset;
		_extraOffset.x += bounds.center.x;
		_extraOffset.y += bounds.min.y;
		_renderer.size = new Vector2(bounds.size.x, _renderer.size.y);

		UpdatePosition();
		UpdateZ();
	}

	public void UpdatePosition()
	{
		// The x offset is passed through FlipIfNeeded using the facing direction, so the shadow
		// follows the sprite when it turns.
		float x = _extraOffset.x.FlipIfNeeded(!IsFacingRight());
		SetPosition(_objectRenderer.GetPosition() + new Vector2(x, _extraOffset.y));
	}

	public void UpdateX()
	{
		// Moves only horizontally and keeps the current y.
		float x = _objectRenderer.GetPosition().x + _extraOffset.x.FlipIfNeeded(!IsFacingRight());
		SetPosition(new Vector2(x, GetPosition().y));
	}

	public void UpdateZ()
	{
		SetZ(_objectRenderer, -1);
	}

	public void SetVisible(bool visible)
	{
		_renderer.enabled = visible;
	}
}
