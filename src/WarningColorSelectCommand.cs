/*
 * Cycle option that picks the warning color from the WarningColorEnum values. The values are
 * gathered once into a static list, and the current choice is kept as a position in that list.
 * Each cycle step saves the new color to preferences at once, and the selected text is the color's
 * name drawn in that color.
 */
using System;
using System.Collections.Generic;

public class WarningColorSelectCommand : CycleCommand
{
    /// <summary>
    /// The static constructor fills this list once, in the order Enum.GetValues returns.
    /// </summary>
    private static readonly List<WarningColorEnum> Colors = new List<WarningColorEnum>();

    static WarningColorSelectCommand()
    {
        Colors.AddRange((WarningColorEnum[]) Enum.GetValues(typeof(WarningColorEnum)));
    }

    private PreferencesManager _preferencesManager;
    private int _selectedColorPosition;

    public WarningColorSelectCommand()
    {
        _preferencesManager = Managers.Preferences;
        _selectedColorPosition = GetColorPosition(Managers.Preferences.GetWarningColorEnum());
        // A stored color missing from the list falls back to the default color's position.
        if (_selectedColorPosition < 0)
            _selectedColorPosition = GetColorPosition(WarningColorEnumExtensions.DefaultWarningColor);
    }

    private int GetColorPosition(WarningColorEnum color)
    {
        int result = -1;

        // Linear search that stops at the first match and returns -1 when the color is absent.
        for (int i = 0; i < Colors.Count && result < 0; ++i)
        {
            if (Colors[i] == color)
                result = i;
        }

        return result;
    }

    public override string GetName()
    {
        return MenuStrings.WarningColor;
    }

    public override string GetDescription(int playerSlot)
    {
        return MenuStrings.WarningColorDescription;
    }

    protected override CommandResultEnum Cycle(int direction)
    {
        _selectedColorPosition += direction;
        _selectedColorPosition = _selectedColorPosition.Loop(Colors.Count);

        _preferencesManager.SetWarningColor(Colors[_selectedColorPosition]);

        return CommandResultEnum.Ok;
    }

    public override string GetSelectedOption()
    {
        return StringUtils.Highlight(Colors[_selectedColorPosition].GetColorName(), Colors[_selectedColorPosition].GetColor());
    }
}
