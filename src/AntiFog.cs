/*
 * Child object whose edge sprite's alpha can be set from outside.
 */
using UnityEngine;

public class AntiFog : Child
{
    #region Editor

    public SpriteRenderer edge;

    #endregion

    #region Methods

    public void SetAlpha(float alpha)
    {
        edge.SetAlpha(alpha);
    }

    #endregion
}
