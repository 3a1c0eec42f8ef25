/*
 * Sets the attached Image's sprite to the one configured for the current world on initialization.
 * Every entry is scanned, so with duplicates the last match wins, and with no match the sprite
 * stays as it was.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WorldDependentImage : SafeBehaviour
{
    public WorldImage[] worldImages;
    
    protected override void Initialize()
    {
        base.Initialize();
        Image image = GetComponent<Image>();
        WorldType currentWorld = Managers.GameState.GetCurrentWorld().type;
        for (int i = 0; i < worldImages.Length; i++)
        {
            if (worldImages[i].worldType == currentWorld)
            {
                image.sprite = worldImages[i].image;
            }
        }
    }

    [Serializable]
    public class WorldImage
    {
        public WorldType worldType;
        public Sprite image;
    }
}
