using UnityEngine;

public class MapSprite : PoolObject
{
    public MapSprite[] subSprites;
    protected MapVisibilityEnum _visibility = MapVisibilityEnum.Invisible;

    /// <summary>
    /// Z is the negated row, so a higher y lies further back; sub-sprites get the same row.
    /// </summary>
    public void UpdateZ (int positionY)
    {
        if (_renderer != null)
        {
            ResetSorting();
            SetZ(this, -positionY);
        }
        else
        {
            SetZ(-positionY);
        }
        for (int i = 0; i < subSprites.Length; i++)
        {
            subSprites[i].UpdateZ (positionY);
        }
    }

    /*
        Sets the sprite visibility. Should be overridden in case there's stuff like animation
        to stop from the 'Visible' state.

        NOTE: This sets the visibility of the renderer, it does NOT enable or disable the gameobject.
    */
    public virtual void SetVisibility (MapVisibilityEnum visibility)
    {
        EnsureInitialized();
        _visibility = visibility;
        MapUtils.SetRendererVisibility(_renderer, visibility);
        for (int i = 0; i < subSprites.Length; i++)
        {
            // Only the sub-sprites' renderers are set here, not their own overrides or their
            // sub-sprites.
            MapUtils.SetRendererVisibility(subSprites[i].GetSpriteRenderer(), visibility);
        }
    }
}
