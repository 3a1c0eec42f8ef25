/*
 * A per-row placement adjustment for a menu area, made of a constant anchor offset and a
 * horizontal separation per column. AddItemOffset returns a new instance and leaves this one
 * unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuAreaAdjustment
{
    public Vector2 itemOffset;
    public float itemXSeparation;

    public MenuAreaAdjustment(Vector2 itemOffset = default(Vector2), float itemXSeparation = 0.0f)
    {
        this.itemOffset = itemOffset;
        this.itemXSeparation = itemXSeparation;
    }

    public MenuAreaAdjustment AddItemOffset(Vector2 offset)
    {
        return new MenuAreaAdjustment(itemOffset + offset, itemXSeparation);
    }
}
