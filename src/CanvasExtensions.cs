using UnityEngine;

/// <summary>
/// Depth of canvases placed in the world.
/// </summary>
public static class CanvasExtensions
{
    /// <summary>
    /// Moves the canvas to the depth of its sorting layer and order (see GameObjectExtensions.SetZ).
    /// </summary>
    public static void UpdateZ(this Canvas canvas)
    {
        canvas.gameObject.SetZ(canvas.sortingLayerID, canvas.sortingOrder);
    }
}
