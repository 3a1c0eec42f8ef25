/*
 * Copies a SpriteRenderer's current sprite onto a UI Image every frame. It hides the image when
 * there is no sprite and can resize the image to the sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class RendererToImage : SafeBehaviour, IPoppable
{
	[Tooltip("Sprite renderer to pass the sprite changes from.")]
	public SpriteRenderer spriteRenderer;
	[Tooltip("Image component to pass the sprite changes to.")]
	public Image image;
	[Tooltip("Should the image size be altered to match the sprite?")]
	public bool adjustImageSizeToSprite;

	public void OnPop(bool isNew)
	{
		if (isNew)
		{
			// A newly created pooled instance clears its sprite and syncs at once, so no image
			// shows before the first Update.
			spriteRenderer.sprite = null;
			Update();
		}
	}

	protected virtual void Update()
	{
		image.enabled = spriteRenderer.sprite != null;
		image.sprite = spriteRenderer.sprite;
		if (adjustImageSizeToSprite && image.enabled)
		{
			image.SetNativeSize();
		}
	}
}
