/*
 * Sizes and places the water's two sprites from the fluid level read at initialization. Both
 * sprites span the stage's anchored bounds from -.1 to 1.1 horizontally, running from the stage
 * bottom up to the water level.
 */
using UnityEngine;

public class Water : PoolObject
{
    [Tooltip("Sprite renderer that displays the water background.")]
    public SpriteRenderer backgroundSprite;

    [Tooltip("Sprite renderer with the foreground distortion effect.")]
    public SpriteRenderer distortion;

    [Tooltip("Vertical distance between the water level and the sprite.")]
    public float spriteYOffset;

    StageSceneManager _sceneManager;
    float _waterLevel;

    protected override void Initialize()
    {
        base.Initialize();

        _sceneManager = Managers.StageScene;
        _waterLevel = Managers.Fluid.GetFluidLevel();
    }

    void Start ()
    {
        Bounds bounds = _sceneManager.GetAnchoredBounds(
            new Vector2(-.1F, 0),
            new Vector2(1.1F, 1));

        // Only the top edge is moved to the water level, and the bottom stays at the anchored
        // bottom.
        bounds.max = new Vector2(bounds.max.x, _waterLevel);

        distortion.ScaleResize(distortion.size, bounds.size);
        distortion.SetPosition(bounds.center);

        // The background grows by spriteYOffset and its center moves up by half that amount, so
        // its bottom edge stays in place. For example, an offset of 2 makes it 2 units taller and
        // raises its center by 1.
        backgroundSprite.size = bounds.size + (Vector3.up * spriteYOffset);
        backgroundSprite.SetPosition(bounds.center + Vector3.up * spriteYOffset * .5F);

        backgroundSprite.SetZ(backgroundSprite, 0);
        distortion.SetZ(distortion, 0);
    }
}
