// The start's hands on the stand-in keyboard: an action name (ButtonConstants, e.g. Accept) is
// pressed on the key that the keyboard's map binds to it; a direction (Up, Down, Left, Right) on the
// key of the movement axis; a button of the engine's legacy input that the game reads (Save Screenshot)
// through UnityEngine.Input; anything else is taken as a key name (e.g. Return).
using System;
using System.Linq;
using Rewired;
using UnityEngine;

public static class Keys
{
    public const int HoldFrames = 3;

    // The legacy input's buttons (the project's input settings) that the game reads: CanvasManager's.
    private static readonly string[] LegacyButtons = { "Save Screenshot" };

    public static void Press(string name, bool pressed)
    {
        if (LegacyButtons.Contains(name))
        {
            if (pressed)
            {
                Input.PressButton(name);
            }
            else
            {
                Input.ReleaseButton(name);
            }
            return;
        }
        Keyboard keyboard = ReInput.controllers.Keyboard;
        int element = FindElement(name);
        keyboard.SetButton(element > 0 ? element : Keyboard.GetElementId(name), pressed);
    }

    private static int FindElement(string name)
    {
        int actionId;
        Pole pole = Pole.Positive;
        switch (name)
        {
            case "Up": actionId = RewiredConsts.Action.Vertical; break;
            case "Down": actionId = RewiredConsts.Action.Vertical; pole = Pole.Negative; break;
            case "Right": actionId = RewiredConsts.Action.Horizontal; break;
            case "Left": actionId = RewiredConsts.Action.Horizontal; pole = Pole.Negative; break;
            default:
                var field = typeof(ButtonConstants).GetField(name);
                if (field == null)
                {
                    return 0;
                }
                actionId = (int)field.GetValue(null);
                break;
        }
        foreach (Player player in ReInput.players.Players)
        {
            ActionElementMap map = player.controllers.maps.GetMaps(ControllerType.Keyboard, 0)
                .SelectMany(m => m.AllMaps)
                .FirstOrDefault(m => m.actionId == actionId && m.axisContribution == pole);
            if (map != null)
            {
                return map.elementIdentifierId;
            }
        }
        return 0;
    }
}
