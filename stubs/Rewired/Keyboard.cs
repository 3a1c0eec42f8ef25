// Stand-in for the Rewired input plug-in (Rewired.Keyboard): the one keyboard, every key a button
// element. The element ids and names are this stand-in's own table (the game's KeyboardControllerInfo
// knows Return as element 58). A key pressed here is the same key for the engine's legacy input:
// it is also pressed in UnityEngine.Input when UnityEngine.KeyCode has a member of that name.
using System;
using UnityEngine;

namespace Rewired
{
    public sealed class Keyboard : Controller
    {
        // Element id = index + 1. Each entry: key name (as in UnityEngine.KeyCode), display name.
        static readonly string[,] Keys =
        {
            { "A", "A" }, { "B", "B" }, { "C", "C" }, { "D", "D" }, { "E", "E" }, { "F", "F" }, { "G", "G" },
            { "H", "H" }, { "I", "I" }, { "J", "J" }, { "K", "K" }, { "L", "L" }, { "M", "M" }, { "N", "N" },
            { "O", "O" }, { "P", "P" }, { "Q", "Q" }, { "R", "R" }, { "S", "S" }, { "T", "T" }, { "U", "U" },
            { "V", "V" }, { "W", "W" }, { "X", "X" }, { "Y", "Y" }, { "Z", "Z" },
            { "Alpha0", "0" }, { "Alpha1", "1" }, { "Alpha2", "2" }, { "Alpha3", "3" }, { "Alpha4", "4" },
            { "Alpha5", "5" }, { "Alpha6", "6" }, { "Alpha7", "7" }, { "Alpha8", "8" }, { "Alpha9", "9" },
            { "Keypad0", "Keypad 0" }, { "Keypad1", "Keypad 1" }, { "Keypad2", "Keypad 2" }, { "Keypad3", "Keypad 3" },
            { "Keypad4", "Keypad 4" }, { "Keypad5", "Keypad 5" }, { "Keypad6", "Keypad 6" }, { "Keypad7", "Keypad 7" },
            { "Keypad8", "Keypad 8" }, { "Keypad9", "Keypad 9" },
            { "KeypadPeriod", "Keypad Period" }, { "KeypadDivide", "Keypad Divide" }, { "KeypadMultiply", "Keypad Multiply" },
            { "KeypadMinus", "Keypad Minus" }, { "KeypadPlus", "Keypad Plus" }, { "KeypadEnter", "Keypad Enter" },
            { "KeypadEquals", "Keypad Equals" },
            { "Space", "Space" }, { "Backspace", "Backspace" }, { "Tab", "Tab" }, { "Clear", "Clear" },
            { "Return", "Return" }, { "Pause", "Pause" }, { "Escape", "Escape" },
            { "UpArrow", "Up Arrow" }, { "DownArrow", "Down Arrow" }, { "RightArrow", "Right Arrow" }, { "LeftArrow", "Left Arrow" },
            { "Insert", "Insert" }, { "Home", "Home" }, { "End", "End" }, { "PageUp", "Page Up" }, { "PageDown", "Page Down" },
            { "F1", "F1" }, { "F2", "F2" }, { "F3", "F3" }, { "F4", "F4" }, { "F5", "F5" }, { "F6", "F6" }, { "F7", "F7" },
            { "F8", "F8" }, { "F9", "F9" }, { "F10", "F10" }, { "F11", "F11" }, { "F12", "F12" },
            { "Numlock", "Numlock" }, { "CapsLock", "Caps Lock" }, { "ScrollLock", "Scroll Lock" },
            { "RightShift", "Right Shift" }, { "LeftShift", "Left Shift" }, { "RightControl", "Right Control" },
            { "LeftControl", "Left Control" }, { "RightAlt", "Right Alt" }, { "LeftAlt", "Left Alt" },
            { "Comma", "Comma" }, { "Minus", "Minus" }, { "Period", "Period" }, { "Slash", "Slash" },
            { "Semicolon", "Semicolon" }, { "Equals", "Equals" }, { "LeftBracket", "Left Bracket" },
            { "Backslash", "Backslash" }, { "RightBracket", "Right Bracket" }, { "BackQuote", "Back Quote" },
            { "Quote", "Quote" }, { "Delete", "Delete" }
        };

        internal Keyboard() : base(0, "Keyboard", "Keyboard", Guid.Empty, ControllerType.Keyboard)
        {
            for (int i = 0; i < Keys.GetLength(0); i++)
                AddElement(new ControllerElement(i + 1, Keys[i, 1], ControllerElementType.Button, Keys[i, 0]));
        }

        /// <summary>The element id of a key by its key name (e.g. "Return", "LeftArrow", "Z").</summary>
        public static int GetElementId(string keyName)
        {
            for (int i = 0; i < Keys.GetLength(0); i++)
            {
                if (string.Equals(Keys[i, 0], keyName, StringComparison.OrdinalIgnoreCase))
                    return i + 1;
            }
            throw new ArgumentException("The keyboard has no key named " + keyName, nameof(keyName));
        }

        internal override void OnElementSet(ControllerElement element)
        {
            KeyCode key;
            if (!Enum.TryParse(element.keyName, out key))
                return;
            if (Controller.IsActive(element.raw))
                Input.Press(key);
            else
                Input.Release(key);
        }

        /// <summary>Press API for the start program and tests: holds a key down by its key name.</summary>
        public void Press(string keyName)
        {
            SetButton(GetElementId(keyName), true);
        }

        /// <summary>Press API for the start program and tests: lets a key go by its key name.</summary>
        public void Release(string keyName)
        {
            SetButton(GetElementId(keyName), false);
        }
    }
}
