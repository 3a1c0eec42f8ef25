using UnityEngine;

/// <summary>
/// Spawnable which will take a sprite at random at initialization.
/// </summary>
public class RandomSpriteSpawnable : SpriteSpawnable {
    private const string SpriteRandomTag = "Sprites";
    public Sprite[] sprites;
        
    /////////////////////////////////////////////////// Methods ///////////////////////////////////////////////////
    
    protected override void Initialize() {
        base.Initialize();
        
        string prefabName = Prefab.gameObject.name;
        if (sprites.Length > 0) {
            _renderer.sprite = RandomUtils.RandomElementNoRepeat(
                SpriteRandomTag + prefabName, sprites
            );
        }
    }
}
