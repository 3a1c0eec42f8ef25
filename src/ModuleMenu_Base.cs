/*
 * Base for module menus laid out from a MenuDefinition asset. The grid size comes from totalSize.
 * Option anchors are grid positions divided by the total size, with y flipped so row 0 is at the
 * top. Anchor offsets come from the row adjustments of an area containing the position, and are
 * zero outside every area.
 */
using UnityEngine;

public abstract class ModuleMenu_Base : MultiPlayerMenu
{
    public MenuDefinition definition;

    public override MenuTypeEnum GetMenuType()
    {
        return MenuTypeEnum.Module;
    }

    private bool IsEmptySlot(Vector2i position)
    {
        return ((ModuleOption)GetOption(position)).GetModuleCommand().GetModuleSlot().IsEmpty();
    }

    protected override void InitializeSize()
    {
        _columns = definition.totalSize.x;
        _rows = definition.totalSize.y;
    }

    public override Vector2 GetOptionAnchor(Vector2i position)
    {
        Vector2i fullSize = definition.totalSize;
        // Example: totalSize (4,3) and position (1,0) give (1,3)/(4,3) = (0.25, 1).
        return new Vector2(position.x, fullSize.y - position.y) / (Vector2)fullSize;
    }

    public override Vector2 GetAnchorOffset(Vector2i position)
    {
        Vector2 fixedPosition = Vector2.zero;
        bool positionFound = false;
        for (int areaIndex = 0; areaIndex < definition.areas.Length && !positionFound; ++areaIndex)
        {
            MenuArea area = definition.areas[areaIndex];
            if (area.ContainsGlobalCoords(position))
            {
                Vector2i localCoords = area.GlobalCoordsToLocalCoords(position);
                fixedPosition = area.GetLocalCoordsAnchorOffset(localCoords);
            }
        }
        return fixedPosition;
    }
}
