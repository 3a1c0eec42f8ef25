/*
 * Lays out the row of active module slots and the border images that frame them, on top of the
 * shared module-display behaviour. The base class calls the overrides here for the slot count, the
 * first slot's position and the spacing. SetFlipped then lines the borders up with that same
 * spacing, so the borders and slots stay aligned on either side.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActiveModulesDisplay : BaseModulesDisplay
{
    private const float ModuleXSeparation = 30f;
    private const float ModuleYSize = 32f;
    /// <summary>
    /// The height is the slot height minus the y of InactiveFormOffset, which is defined on the
    /// base class.
    /// </summary>
    private static readonly Vector2 UISize = new Vector2(60f, ModuleYSize - InactiveFormOffset.y);
    private const float ModuleYOffset = 2f;
    private const float ExtraMarginX = 8f;

    public Image[] borders;

    public override void SetFlipped(bool flipped)
    {
        base.SetFlipped(flipped);

        Vector2 position = GetFirstModulePosition();
        Vector2 separation = new Vector2(GetModuleXSeparation(), 0f);
        // Border i sits at the first slot plus i × 30 units on x, so the third border (i = 2) is
        // 60 units to the right of the first. The borders array length is used here, not
        // GetModuleCount.
        for (int i = 0; i < borders.Length; i++)
        {
            Image border = borders[i];
            border.transform.localPosition = position + (i * separation);
        }
    }

    protected override int GetModuleCount()
    {
        return GameConstants.MaxActiveModules;
    }

    protected override Vector2 GetFirstModulePosition()
    {
        Vector2 position = base.GetFirstModulePosition();
        // Only y is replaced; x keeps the base class's value, which can depend on the flip state.
        position.y = ModuleYOffset;
        return position;
    }

    protected override float GetModuleXSeparation()
    {
        return ModuleXSeparation;
    }

    protected override void UpdateModule(ModulesState state, int formIndex, int moduleIndex)
    {
        // Every form reads the same activeModules entry; formIndex only selects which set of icons
        // shows it.
        _moduleIcons[formIndex][moduleIndex].SetModuleSlot(state.activeModules[moduleIndex]);
    }

    public override Vector2 GetSize()
    {
        return UISize;
    }

    public Vector2 GetModuleDisplayPosition(int formIndex, int moduleIndex)
    {
        return _moduleIcons[formIndex][moduleIndex].GetPosition();
    }

    public override float GetEdgeMarginX()
    {
        // Adds 8 to whatever margin the base class reports.
        return base.GetEdgeMarginX() + ExtraMarginX;
    }
}
