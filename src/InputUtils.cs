/*
 * Finds which Rewired binding and which controller layout description apply to an action.
 * GetBoundButton reads the player for an input method, takes the controller map of that method's
 * controller type, and searches it for an element bound to the action with the requested pole. If
 * none is found it searches every button map that has the action. GetControllerInfo picks the
 * description used for button names and colors from the display mode or the hardware GUID,
 * defaulting to the Xbox 360 entry.
 */
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;

public static class InputUtils
{
    /// <summary>
    /// Layout id passed to GetMap together with map category 1.
    /// </summary>
    const int LayoutId = 0;

    /// <summary>
    /// Filled once by the static constructor. DefaultController is the first entry and the fallback
    /// whenever no entry matches.
    /// </summary>
    static List<BaseControllerInfo> Controllers;
    static BaseControllerInfo DefaultController;

    static InputUtils()
    {
        Controllers = new List<BaseControllerInfo>();
        DefaultController = new XBox360ControllerInfo();
        Controllers.Add(DefaultController);
        Controllers.Add(new DS4ControllerInfo());
        Controllers.Add(new SwitchControllerInfo());
        Controllers.Add(new KeyboardControllerInfo());
    }

    /// <summary>
    /// Only Negative gives Negative; Full and Positive both give Positive.
    /// </summary>
    public static Pole AxisToPole(AxisRange axis)
    {
        Pole pole = Pole.Positive;
        if (axis == AxisRange.Negative)
            pole = Pole.Negative;
        return pole;
    }

    public static AxisRange PoleToAxis(Pole pole)
    {
        AxisRange axis = AxisRange.Positive;
        if (pole == Pole.Negative)
            axis = AxisRange.Negative;
        return axis;
    }

    /// <summary>
    /// Returns null for a null map or when the description has no matching button. The description
    /// itself is not null here, because GetControllerInfo falls back to DefaultController.
    /// </summary>
    public static ControllerButton GetControllerButton(ActionElementMap map, InputDisplayModeEnum displayMode, InputMethodEnum inputMethod)
    {
        ControllerButton button = null;

        if (map != null)
        {
            BaseControllerInfo controller = GetControllerInfo(map.controllerMap.hardwareGuid, displayMode, inputMethod);
            if (controller != null)
                button = controller.GetButton(map);
        }

        return button;
    }

    /// <summary>
    /// Keyboard input always uses the keyboard description, whatever the display mode. Otherwise
    /// the mode picks a fixed layout, or for Autodetect the entry whose hardwareGuid matches. Other
    /// modes, or a GUID with no match, end in DefaultController.
    /// </summary>
    public static BaseControllerInfo GetControllerInfo(System.Guid guid, InputDisplayModeEnum displayMode, InputMethodEnum inputMethod)
    {
        BaseControllerInfo controller = null;
        if (inputMethod == InputMethodEnum.Keyboard)
            controller = GetControllerInfo(ControllerTypeEnum.Keyboard);
        else
        {
            switch (displayMode)
            {
                case InputDisplayModeEnum.Inputs_Autodetect: controller = GetControllerInfo(guid); break;
                case InputDisplayModeEnum.Inputs_Keyboard: controller = GetControllerInfo(ControllerTypeEnum.Keyboard); break;
                case InputDisplayModeEnum.Inputs_XBox: controller = GetControllerInfo(ControllerTypeEnum.Xbox360Controller); break;
                case InputDisplayModeEnum.Inputs_PS4: controller = GetControllerInfo(ControllerTypeEnum.DualShock4); break;
                case InputDisplayModeEnum.Inputs_Nintendo: controller = GetControllerInfo(ControllerTypeEnum.Switch_ProController); break;
            }
        }

        if (controller == null)
            controller = DefaultController;

        return controller;
    }

    /// <summary>
    /// Linear search that stops at the first entry of the given type.
    /// </summary>
    static BaseControllerInfo GetControllerInfo(ControllerTypeEnum controllerType)
    {
        BaseControllerInfo controller = null;
        for (int c = 0; c < Controllers.Count && controller == null; c++)
        {
            if (Controllers[c].controllerType.Equals(controllerType))
                controller = Controllers[c];
        }
        return controller;
    }

    static BaseControllerInfo GetControllerInfo(System.Guid hardwareGuid)
    {
        BaseControllerInfo controller = null;
        for (int c = 0; c < Controllers.Count && controller == null; c++)
        {
            if (Controllers[c].hardwareGuid.Equals(hardwareGuid))
                controller = Controllers[c];
        }
        return controller;
    }

    /// <summary>
    /// Returns the map of the first controller of the method's type owned by that player, or null
    /// if the player has none.
    /// </summary>
    public static ControllerMap GetControllerMap(InputMethodEnum inputMethod)
    {
        ControllerMap controllerMap = null;

        Player player = ReInput.players.GetPlayer(inputMethod.GetId());
        ControllerType controllerType = inputMethod.GetControllerType();

        foreach (Controller controller in player.controllers.Controllers)
        {
            if (controller.type == controllerType)
            {
                controllerMap = player.controllers.maps.GetMap(controller.type, controller.id, 1, LayoutId);
                break;
            }
        }

        return controllerMap;
    }

    public static ActionElementMap GetBoundButton(InputMethodEnum inputMethod, int actionId, Pole axisContribution = Pole.Positive)
    {
        ActionElementMap map = null;

        if (inputMethod != InputMethodEnum.Unknown)
            map = GetActionMap(inputMethod, actionId, axisContribution);

        return map;
    }

    /// <summary>
    /// Searches the preferred controller map's elements first. Only if that finds nothing does it
    /// search all of the player's button maps containing the action, so a binding on a different
    /// controller can be returned.
    /// </summary>
    static ActionElementMap GetActionMap(InputMethodEnum inputMethod, int actionId, Pole axisContribution)
    {
        ActionElementMap map = null;

        ControllerMap controllerMap = GetControllerMap(inputMethod);
        if (controllerMap != null)
            map = GetActionMap(controllerMap.AllMaps, actionId, axisContribution);

        if (map == null)
            map = GetActionMap(new List<ActionElementMap>(ReInput.players.GetPlayer(inputMethod.GetId()).controllers.maps.ButtonMapsWithAction(actionId, true)), actionId, axisContribution);

        return map;
    }

    /// <summary>
    /// Returns the first element whose action id and axis contribution both match; a null list
    /// gives null.
    /// </summary>
    static ActionElementMap GetActionMap(IList<ActionElementMap> maps, int actionId, Pole axisContribution)
    {
        ActionElementMap map = null;

        if (maps != null)
        {
            for (int m = 0; m < maps.Count && map == null; m++)
            {
                ActionElementMap candidateMap = maps[m];

                if (candidateMap.actionId == actionId && candidateMap.axisContribution == axisContribution)
                    map = candidateMap;
            }
        }

        return map;
    }
}
