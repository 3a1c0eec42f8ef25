/*
 * A rectangular region of a menu grid, given by a corner position and a size in cells, where y
 * grows toward the bottom row. It converts between row-major local ordinals, local coordinates and
 * global coordinates. The two checked conversions throw IndexOutOfRangeException outside the area.
 * Optional per-row adjustments give each item an anchor offset that spreads the items horizontally
 * around the area's centre.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuArea
{
    public string name;
    public Vector2i position;
    public Vector2i size;
    public MenuAreaAdjustment[] rowAdjustments;

    public Vector2i GetFirstPosition()
    {
        return position;
    }

    public Vector2i GetLastPosition()
    {
        // Inclusive far corner. For example, position (2,1) with size (3,2) gives (4,2).
        return position + size - Vector2i.one;
    }

    public Vector2i GetBottomLeftPosition()
    {
        return position + new Vector2i(0, size.y - 1);
    }

    public int GetItemCount()
    {
        return size.x * size.y;
    }

    /// <summary>
    /// Row-major with no bounds check. For example, with size.x 3, slot 4 gives (1,1).
    /// </summary>
    protected Vector2i LocalOrdinalToLocalCoords(int itemSlot)
    {
        return new Vector2i(itemSlot % size.x, itemSlot / size.x);
    }

    public Vector2i LocalOrdinalToGlobalCoods(int itemSlot)
    {
        return GetFirstPosition() + LocalOrdinalToLocalCoords(itemSlot);
    }

    public int LocalCoordsToLocalOrdinal(Vector2i localCoords)
    {
        return localCoords.x + localCoords.y * size.x;
    }

    public Vector2i GlobalCoordsToLocalCoords(Vector2i globalCoords)
    {
        Vector2i localCoords = globalCoords - position;
        if ((localCoords.x < 0) || (localCoords.y < 0) || (localCoords.x >= size.x) || (localCoords.y >= size.y))
        {
            throw new IndexOutOfRangeException("Global coordinates " + globalCoords + " outsize zone " + position + ", " + (position + size - Vector2i.one));
        }
        return localCoords;
    }

    public Vector2i LocalCoordsToGlobalCoords(Vector2i localCoords)
    {
        if ((localCoords.x < 0) || (localCoords.y < 0) || (localCoords.x >= size.x) || (localCoords.y >= size.y))
        {
            throw new IndexOutOfRangeException("Local coordinates " + localCoords + " outsize zone bounds (0, 0), " + (size - Vector2i.one));
        }
        return localCoords + position;
    }

    public bool ContainsGlobalCoords(Vector2i globalCoordinates)
    {
        return globalCoordinates.x >= position.x
            && globalCoordinates.x < position.x + size.x
            && globalCoordinates.y >= position.y
            && globalCoordinates.y < position.y + size.y;
    }

    public Vector2 GetLocalCoordsAnchorOffset(Vector2i localCoords, float extraExcentricity = 0.0f)
    {
        Vector2 offset = Vector2.zero;
        // A null or empty adjustment array gives a zero offset.
        if (rowAdjustments != null && rowAdjustments.Length > 0)
        {
            // Rows past the end of the array reuse the last adjustment.
            MenuAreaAdjustment rowAdjustment = rowAdjustments[Mathf.Min(localCoords.y, rowAdjustments.Length - 1)];
            if (rowAdjustment != null)
            {
                offset += rowAdjustment.itemOffset;
                // Example: size.x 4 gives distances -2, -1, 0 and 1 for x = 0..3. Multiplied by
                // itemXSeparation, these spread the items around the centre, and extraExcentricity
                // shifts them all.
                float distanceFromCenter = localCoords.x - size.x / 2.0f + extraExcentricity;
                offset.x += distanceFromCenter * rowAdjustment.itemXSeparation;
            }
        }
        return offset;
    }
}
