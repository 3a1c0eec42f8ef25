/*
 * Builds a scrolling grid of enemy codex entries. Initialize sorts the serialized entries with the
 * entry comparer and walks them in order, starting a new grid row whenever the row value changes.
 * It adds each entry as a pooled option with redirect cells around it, and finishes with a back
 * option. An entry wider or taller than one cell covers several grid slots through those
 * redirects, and the redirects above a tall entry's last row are turned to point down.
 * PositionOptions then works out a vertical anchor offset for each row from the tallest option in
 * it, and PositionOption applies that offset.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyCodexMenu : ScrollingMenu
{
    protected override void Initialize()
    {
        base.Initialize();
        _sortedEntries.AddRange(entries);
        _sortedEntries.Sort(EnemyCodexEntry.Comparer);
        // Reading index 0 needs at least one entry. The loop expects sorting to place entries with
        // equal row values next to each other, so a change in value marks the start of the next
        // row.
        int row = _sortedEntries[0].row;
        for (int entryIndex = 0; entryIndex < _sortedEntries.Count; entryIndex++)
        {
            if (row != _sortedEntries[entryIndex].row)
            {
                // NewRow is called before adding the first entry whose row differs from the
                // previous entry's row, and row then tracks the new value.
                NewRow();
                row = _sortedEntries[entryIndex].row;
            }
            AddEntry(_sortedEntries[entryIndex]);
        }
        AddBackOption(textOptionPrefab, true);
    }

    private void AddEntry(EnemyCodexEntry entry)
    {
        // Stats are looked up per enemy and elite flag, so the elite and normal variants of one
        // enemy keep separate records.
        SaveGameEnemyStats stats = Managers.Save.GetEnemyStats(entry.enemy, entry.elite);
        EnemyCodexOption prefab = GetOptionPrefab(entry.enemy);
        EnemyCodexOption option = _pool.PopFromPool<EnemyCodexOption>(prefab);
        EnemyCodexCommand command = new EnemyCodexCommand(entry, stats);
        // The last argument is true only when the saved stats show at least one kill of this
        // variant.
        option.Initialize(command, entry, stats.killed > 0);
        // Pre-redirects point right, toward the option, and post-redirects point left, back to it,
        // so moving onto any extra cell the entry covers lands on the option itself.
        for (int i = 0; i < option.GetPreRedirects(); ++i)
        {
            AddRedirect(Vector2i.right);
        }
        AddOption(option);
        for (int i = 0; i < option.GetPostRedirects(); ++i)
        {
            AddRedirect(Vector2i.left);
        }
        // The option and its post-redirects are the most recent cells, so the last added cell is
        // the entry's lower-right corner. For example, with gridSize (2,2) and the last cell at
        // (5,3), upperLeft is (4,2), and lowerRight drops to (5,2), so only rows above the last
        // row get reoriented.
        if (entry.gridSize.y > 1)
        {
            Vector2i lowerRight = OrdinalToCoords(_options.Count - 1);
            Vector2i upperLeft = lowerRight - (entry.gridSize - Vector2i.one);
            lowerRight.y--;
            ReorientRedirects(lowerRight, upperLeft, Vector2i.down);
        }
    }

    /// <summary>
    /// Walks the inclusive rectangle from upperLeft to lowerRight and points every redirect in it
    /// in newDirection. Cells holding real options are left untouched.
    /// </summary>
    private void ReorientRedirects(Vector2i lowerRight, Vector2i upperLeft, Vector2i newDirection)
    {
        Vector2i coords = new Vector2i();
        for (coords.x = upperLeft.x; coords.x <= lowerRight.x; ++coords.x)
        {
            for (coords.y = upperLeft.y; coords.y <= lowerRight.y; ++coords.y)
            {
                RedirectMenuOption redirect = GetOption(coords) as RedirectMenuOption;
                if (redirect != null)
                {
                    redirect.SetDirection(newDirection);
                }
            }
        }
    }

    /// <summary>
    /// Shield generators get their own option prefab, and every other enemy shares
    /// enemyOptionPrefab.
    /// </summary>
    private EnemyCodexOption GetOptionPrefab(EntityEnum enemy)
    {
        EnemyCodexOption prefab;
        if (enemy == EntityEnum.ShieldGenerator)
        {
            prefab = shieldOptionPrefab;
        }
        else
        {
            prefab = enemyOptionPrefab;
        }
        return prefab;
    }

    /// <summary>
    /// Example: two rows whose tallest options give heights 3 and 5. Row centres become -1.5 and
    /// -5.5, and the total is -8, so extraHeight is 8 and rowGap is 4. The offsets are -1.5/8 =
    /// -0.1875 and (-5.5+4)/8 = -0.1875.
    /// </summary>
    protected override void PositionOptions()
    {
        List<float> rowHeights = new List<float>();
        for (int optionIndex = 0; optionIndex < _options.Count; optionIndex++)
        {
            int column = optionIndex % _columns;
            int row = (optionIndex - column) / _columns;
            while (rowHeights.Count <= row)
            {
                rowHeights.Add(0.0f);
            }

            // Options that are not codex options, such as the back option or redirects, count as
            // 10 before scaling.
            float optionHeight = 10.0f;
            EnemyCodexOption option = _options[optionIndex] as EnemyCodexOption;
            if (option != null)
            {
                optionHeight = option.GetHeight() - selectionMarkOverlap;
            }
            // A row's height is the largest scaled height (height × 0.1) among its options, with
            // the selection mark overlap subtracted first.
            rowHeights[row] = Mathf.Max(rowHeights[row], optionHeight * 0.1f);
        }

        List<float> rowHeightsWithGaps = new List<float>();
        float totalHeight = 0.0f;
        for (int rowIndex = 0; rowIndex < rowHeights.Count; ++rowIndex)
        {
            // Each row's centre sits half its height below the running total, and the total then
            // drops by the other half.
            totalHeight -= rowHeights[rowIndex] * 0.5f;
            rowHeightsWithGaps.Add(totalHeight);
            totalHeight -= rowHeights[rowIndex] * 0.5f;
        }
        float extraHeight = -totalHeight;
        float rowGap = extraHeight / rowHeightsWithGaps.Count;
        _rowYAnchorOffsets.Clear();
        for (int rowIndex = 0; rowIndex < rowHeightsWithGaps.Count; ++rowIndex)
        {
            _rowYAnchorOffsets.Add((rowHeightsWithGaps[rowIndex] + rowGap * rowIndex) / extraHeight);
        }

        // Row offsets must be ready before the base positions options, because PositionOption
        // reads them by row.
        base.PositionOptions();
    }

    protected override void PositionOption(BaseMenuOption option, int optionOrder, Vector2 anchorOffset)
    {
        Vector2i coord = OrdinalToCoords(optionOrder);
        // The row's precomputed offset is added to the y anchor offset passed in.
        anchorOffset.y += _rowYAnchorOffsets[coord.y];
        option.SetPosition(this, coord, anchorOffset);
    }

    public override MenuTypeEnum GetMenuType()
    {
        return MenuTypeEnum.EnemyCodex;
    }

    public EnemyCodexOption enemyOptionPrefab;
    public EnemyCodexShieldGeneratorOption shieldOptionPrefab;

    public TextMenuOption textOptionPrefab;

    public EnemyCodexEntry[] entries;

    [Tooltip("Amount of pixels that two consecutive items can overlap vertically, measured as pixels" +
        " that would overlap if both of them had their selection marks active.")]
    public float selectionMarkOverlap;

    private List<EnemyCodexEntry> _sortedEntries = new List<EnemyCodexEntry>();
    private List<float> _rowYAnchorOffsets = new List<float>();
}
