/*
 * Describes one controller model by a fixed hardware GUID and a controller type, and keeps a list
 * of its buttons with display labels and colors. Subclasses fill that list through AddButton in
 * their constructors, and GetButton later matches a Rewired element map against it.
 */
using Rewired;
using System;
using System.Collections.Generic;

public abstract class BaseControllerInfo
{
    public Guid hardwareGuid;
    public ControllerTypeEnum controllerType;

    public List<ControllerButton> buttons = new List<ControllerButton>();

    public BaseControllerInfo(Guid hardwareGuid, ControllerTypeEnum controllerType)
    {
        this.hardwareGuid = hardwareGuid;
        this.controllerType = controllerType;
    }

    /// <summary>
    /// Linear search that returns the first button whose enum value or nonButtonId equals the map's
    /// element identifier, or null when none matches.
    /// </summary>
    public ControllerButton GetButton(ActionElementMap map)
    {
        ControllerButton button = null;
        for (int i = 0; i < buttons.Count && button == null; i += 1)
        {
            if ((int)buttons[i].button == map.elementIdentifierId || buttons[i].nonButtonId == map.elementIdentifierId)
            {
                button = buttons[i];
            }
        }

        return button;
    }

    protected void AddButton(string longName, string shortName, UnityEngine.Color color, ButtonEnum button, int nonButtonId = -1)
    {
        buttons.Add(new ControllerButton(longName, shortName, color, button, nonButtonId));
    }
}
