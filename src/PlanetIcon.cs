/*
 * Builds a planet icon from three stacked animated parts, or shows a disabled placeholder image
 * instead. Enabled icons choose horizontal texture and gradient flips from the world type. All
 * three parts share that world's icon palette material.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetIcon : PoolObject
{
	public Image selectionMark;
	public Image disabledPlanet;
	public Image darkenFilter;
	public PlanetPart planetTop;
	public PlanetPart planetMiddle;
	public PlanetPart planetBottom;

	public void Initialize(WorldType type, bool enabled)
	{
		planetTop.SetGameObjectActive(enabled);
		planetMiddle.SetGameObjectActive(enabled);
		planetBottom.SetGameObjectActive(enabled);
		disabledPlanet.enabled = !enabled;

		if (enabled)
		{
			bool textureFlipX = false;
			bool gradientFlipX = false;
			// Desert flips the texture, Ice flips the gradient, Lava flips both and Eden neither.
			// Any other type leaves both flags false.
			switch (type)
			{
				case WorldType.Desert:
					textureFlipX = true;
					break;
				case WorldType.Ice:
					gradientFlipX = true;
					break;
				case WorldType.Lava:
					textureFlipX = gradientFlipX = true;
					break;
				case WorldType.Eden:
					break;
			}

			Material material = Managers.World.GetWorldInfo(type).iconPalette;

			// The bottom part takes the opposite texture flip from the top and is always flipped
			// vertically. For example, Desert draws top and middle mirrored and the bottom
			// unmirrored.
			bool bottomTextureFlipX = !textureFlipX;
			planetTop.Initialize(textureFlipX, false, material);
			planetMiddle.Initialize(textureFlipX, gradientFlipX, material);
			planetBottom.Initialize(bottomTextureFlipX, true, material);
		}
	}

	public void SetSelected(bool selected)
	{
		selectionMark.enabled = selected;
	}

	public void SetDarkened(bool darkened)
	{
		darkenFilter.enabled = darkened;
	}
}
