/*
 * Resizes the sprite renderer to the sibling bounder's bounds. Background sprites get their bounds
 * top raised by the horizon level, and are lifted by that level when y isn't resized.
 */
using UnityEngine;

public class SpriteResizer : Resizer
{
	[Tooltip("Is this element in the background?")]
	public bool isBackground;

	private BaseSceneManager _sceneManager;
	private float _horizonLevel;
	
	protected override void Initialize()
	{
		// The horizon must be cached before base.Initialize, because that call runs the overrides
		// below, which read it.
		_sceneManager = Managers.Scene;
		_horizonLevel = _sceneManager.GetHorizonLevel();

		base.Initialize();
		
		_renderer.size = Resize(_renderer.size);
	}

	protected override Bounds CalculateBounds()
	{
		Bounds bound = base.CalculateBounds();
		if (isBackground)
		{
			bound.max += new Vector3(0f, _horizonLevel);
		}

		return bound;
	}

	protected override Vector2 CalculatePosition()
	{
		Vector2 position = base.CalculatePosition();
		if (!resizeY && isBackground)
		{
			position.y += _horizonLevel;
		}

		return position;
	}
}
