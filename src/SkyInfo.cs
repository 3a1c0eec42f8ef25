/*
 * Inspector data for a sky, read by other code, with no behaviour of its own.
 */
using UnityEngine;

public class SkyInfo : SafeBehaviour
{
	[Tooltip("Light color for action scenes.")]
    public Color sunlightColor;
	[Tooltip("Light color for map scenes.")]
    public Color mapSunlightColor;
	[Tooltip("Color of the sky, used mostly to tint very far away background elements.")]
    public Color skyColor;

    public Sprite skySprite;

    public PoolObject cloudsPrefab;
    public PoolObject starsPrefab;

    public bool isNight;
}
