// Stand-in for the Rewired input plug-in (the input configuration's default controller maps): the
// layout a controller gets when it is given to a player and no saved map exists. Category 0 holds
// the menu actions, category 1 the movement and gameplay actions (the game reads category 1, layout 0).
// Action ids are the game's (src/ButtonConstants.cs).
using System.Collections.Generic;

namespace Rewired
{
    internal static class DefaultMaps
    {
        public const int MenuCategory = 0;
        public const int GameplayCategory = 1;
        public const int Layout = 0;

        public static List<ControllerMap> Build(Controller controller)
        {
            ControllerMap menu = new ControllerMap(controller, MenuCategory, Layout);
            ControllerMap gameplay = new ControllerMap(controller, GameplayCategory, Layout);

            if (controller.type == ControllerType.Keyboard)
            {
                Key(gameplay, "UpArrow", Actions.Vertical, Pole.Positive);
                Key(gameplay, "DownArrow", Actions.Vertical, Pole.Negative);
                Key(gameplay, "LeftArrow", Actions.Horizontal, Pole.Negative);
                Key(gameplay, "RightArrow", Actions.Horizontal, Pole.Positive);
                Key(gameplay, "Space", Actions.Jump, Pole.Positive);
                Key(gameplay, "Z", Actions.Melee, Pole.Positive);
                Key(gameplay, "X", Actions.Ranged, Pole.Positive);
                Key(gameplay, "C", Actions.Shapeshift, Pole.Positive);
                Key(gameplay, "A", Actions.Module1, Pole.Positive);
                Key(gameplay, "S", Actions.Module2, Pole.Positive);

                Key(menu, "Return", Actions.Accept, Pole.Positive);
                Key(menu, "Backspace", Actions.Cancel, Pole.Positive);
                Key(menu, "Escape", Actions.Menu, Pole.Positive);
                Key(menu, "Escape", Actions.Start, Pole.Positive);
                Key(menu, "F1", Actions.DebugMenu, Pole.Positive);
            }
            else
            {
                // Buttons come before the stick axes, so the D-pad is what a lookup of a direction finds first.
                Element(gameplay, Joystick.DPadUp, Actions.Vertical, AxisRange.Full, Pole.Positive);
                Element(gameplay, Joystick.DPadDown, Actions.Vertical, AxisRange.Full, Pole.Negative);
                Element(gameplay, Joystick.DPadLeft, Actions.Horizontal, AxisRange.Full, Pole.Negative);
                Element(gameplay, Joystick.DPadRight, Actions.Horizontal, AxisRange.Full, Pole.Positive);
                Element(gameplay, Joystick.FaceButtonDown, Actions.Jump, AxisRange.Full, Pole.Positive);
                Element(gameplay, Joystick.FaceButtonLeft, Actions.Melee, AxisRange.Full, Pole.Positive);
                Element(gameplay, Joystick.FaceButtonUp, Actions.Ranged, AxisRange.Full, Pole.Positive);
                Element(gameplay, Joystick.FaceButtonRight, Actions.Shapeshift, AxisRange.Full, Pole.Positive);
                Element(gameplay, Joystick.LeftShoulder, Actions.Module1, AxisRange.Full, Pole.Positive);
                Element(gameplay, Joystick.RightShoulder, Actions.Module2, AxisRange.Full, Pole.Positive);
                Element(gameplay, Joystick.LeftStickX, Actions.Horizontal, AxisRange.Full, Pole.Positive);
                Element(gameplay, Joystick.LeftStickY, Actions.Vertical, AxisRange.Full, Pole.Positive);

                Element(menu, Joystick.FaceButtonDown, Actions.Accept, AxisRange.Full, Pole.Positive);
                Element(menu, Joystick.FaceButtonRight, Actions.Cancel, AxisRange.Full, Pole.Positive);
                Element(menu, Joystick.Start, Actions.Menu, AxisRange.Full, Pole.Positive);
                Element(menu, Joystick.Start, Actions.Start, AxisRange.Full, Pole.Positive);
                Element(menu, Joystick.Select, Actions.DebugMenu, AxisRange.Full, Pole.Positive);
            }

            return new List<ControllerMap> { menu, gameplay };
        }

        static void Key(ControllerMap map, string keyName, int actionId, Pole pole)
        {
            Element(map, Keyboard.GetElementId(keyName), actionId, AxisRange.Full, pole);
        }

        static void Element(ControllerMap map, int elementId, int actionId, AxisRange range, Pole pole)
        {
            map.Add(new ActionElementMap(actionId, map.controller.GetElement(elementId), range, pole));
        }
    }
}
