/*
 * Lays out a grid of heart objects, up to five per row, and fills them from a health value.
 * InitializeHearts sets the heart and row counts, and rebuilds the hearts only when the count
 * changes and a prefab is given. Positions come from grid coordinates that are centred vertically
 * and scaled by heartDistance and the lossy scale. A flipped bar right-aligns each row into
 * negative columns. UpdateHealth fills hearts in order and records the first heart that is not
 * full as the bar tip.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils.Components;
using Utils.Data;

public class Lifebar : BaseDisplay
{
    public Vector2 heartDistance = Vector2.one;
    private const int MaxHeartsPerRow = 5;
    private List<Heart> _hearts = new List<Heart>();
    private int _heartCount;
    private int _rows;
    private int _barTipHeart;

    public void InitializeHearts(Heart heartPrefab, int maxHearts)
    {
        _heartCount = maxHearts;
        // The row count comes from the last heart's index. For 7 hearts, index 6 is in row 1,
        // giving 2 rows. For 0 hearts, FloorToInt(-0.2) is -1, giving 0 rows.
        _rows = GetHeartRow(_heartCount - 1) + 1;
        // Heart positions are set only during a rebuild, so an unchanged count keeps the existing
        // hearts where they are.
        if (_heartCount != _hearts.Count && heartPrefab != null)
        {
            ClearHearts();
            for (int n = 0; n < _heartCount; n++)
            {
                Heart heart = Instantiate(heartPrefab, transform);
                heart.SetPosition(GetHeartPosition(n));
                _hearts.Add(heart);
            }
        }
    }

    private Vector2i GetHeartGridPosition(int heartNumber)
    {
        return new Vector2i(GetHeartColumn(heartNumber), GetHeartRow(heartNumber));
    }

    private int GetHeartRow(int heartNumber)
    {
        return Mathf.FloorToInt(heartNumber / (float) MaxHeartsPerRow);
    }

    private int GetHeartColumn(int heartNumber)
    {
        return heartNumber % MaxHeartsPerRow;
    }

    /// <summary>
    /// Every row but the last is full. For 7 hearts, the last row holds column(6) + 1 = 2 hearts.
    /// </summary>
    private int GetRowLength(int row)
    {
        int ret;
        if (row < _rows - 1)
        {
            ret = MaxHeartsPerRow;
        }
        else
        {
            ret = GetHeartColumn(_heartCount - 1) + 1;
        }
        return ret;
    }

    public Vector2 GetHeartPosition(int heartNumber)
    {
        Vector2i gridPosition = GetHeartGridPosition(heartNumber);
        if (_flipped)
        {
            // Flipped rows end at column 0 and grow leftward. A row of 2 maps columns 0 and 1 to
            // -1 and 0.
            gridPosition.x -= GetRowLength(GetHeartRow(heartNumber)) - 1;
        }
        return GetHeartPosition(gridPosition);
    }

    public Vector2 GetHeartPosition(Vector2i gridPosition)
    {
        Vector2 pos = gridPosition;
        // Rows are centred on the bar. With 2 rows, y becomes -0.5 and 0.5, and the later sign
        // flip puts row 0 at +0.5 and row 1 at -0.5.
        pos.y -= (_rows - 1.0f) / 2;
        pos *= heartDistance;
        pos *= transform.lossyScale * 10;
        pos.y *= -1;
        return GetPosition() + pos;
    }

    public void ClearHearts()
    {
        for (int n = 0; n < _hearts.Count; n++)
        {
            Destroy(_hearts[n].gameObject);
        }
        _hearts.Clear();
    }

    /// <summary>
    /// Each heart takes up to HealthPerHeart of what is left, clamped at 0. For example, with
    /// HealthPerHeart 4 and health 6, three hearts get 4, 2 and 0, and the tip is heart 1.
    /// </summary>
    public void UpdateHealth(int health)
    {
        int heartsLeft = health;
        int barTipHeart = -1;
        for (int n = 0; n < _hearts.Count; n++)
        {
            int loopHealth = Mathf.Min(DamageConstants.HealthPerHeart, Mathf.Max(0, heartsLeft));
            _hearts[n].SetHealth(loopHealth);
            heartsLeft -= DamageConstants.HealthPerHeart;
            if (loopHealth < DamageConstants.HealthPerHeart && barTipHeart < 0)
            {
                barTipHeart = n;
            }
        }
        // At full health no heart is partial, so the tip is the last heart.
        _barTipHeart = barTipHeart >= 0 ? barTipHeart : _hearts.Count - 1;
    }

    public override Vector2 GetSize()
    {
        Vector2 size = heartDistance * new Vector2(MaxHeartsPerRow, _rows);
        // The width always counts five columns, whatever the last row holds.
        size.y = Mathf.Max(size.y, heartDistance.y * 1.5f); // Always show 1 and a half rows. That's the maximum number of rows shown normally, and we don't want the overview to change too much.
        size *= 10;
        return size;
    }

    public Vector2 GetBarTipPosition()
    {
        return _hearts[_barTipHeart].GetPosition();
    }

    /// <summary>
    /// Gives where the next heart would appear, at index _heartCount. When flipped, it goes left of
    /// the current row. A row spanning columns -1 to 0 puts the new heart at -2.
    /// </summary>
    public Vector2 GetNewHeartPosition()
    {
        Vector2i gridPosition = GetHeartGridPosition(_heartCount);
        if (_flipped)
        {
            gridPosition.x = -GetRowLength(gridPosition.y);
        }
        return GetHeartPosition(gridPosition);
    }
}
