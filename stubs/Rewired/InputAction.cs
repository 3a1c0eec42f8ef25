// Stand-in for the Rewired input plug-in (Rewired.InputAction and the input configuration's action
// list). The game's actions by their ids (src/ButtonConstants.cs): movement axes and gameplay actions
// can be rebound by the player, the menu actions cannot.
using System.Collections.Generic;

namespace Rewired
{
    public sealed class InputAction
    {
        public int id { get; }
        public string name { get; }
        public string categoryName { get; }
        public bool userAssignable { get; }

        internal InputAction(int id, string name, string categoryName, bool userAssignable)
        {
            this.id = id;
            this.name = name;
            this.categoryName = categoryName;
            this.userAssignable = userAssignable;
        }

        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>The action ids the stand-in's configuration knows, by number.</summary>
    internal static class Actions
    {
        public const int Horizontal = 0;
        public const int Jump = 1;
        public const int Vertical = 2;
        public const int Melee = 3;
        public const int Ranged = 4;
        public const int Shapeshift = 5;
        public const int Module1 = 6;
        public const int Module2 = 7;
        public const int Menu = 8;
        public const int Accept = 9;
        public const int Cancel = 10;
        public const int Start = 12;
        public const int DebugMenu = 13;

        static readonly Dictionary<int, InputAction> All = new Dictionary<int, InputAction>();

        static Actions()
        {
            Add(Horizontal, "Horizontal", "Movement", true);
            Add(Vertical, "Vertical", "Movement", true);
            Add(Jump, "Jump", "Action", true);
            Add(Melee, "Melee", "Action", true);
            Add(Ranged, "Ranged", "Action", true);
            Add(Shapeshift, "Shapeshift", "Action", true);
            Add(Module1, "Module1", "Action", true);
            Add(Module2, "Module2", "Action", true);
            Add(Start, "Start", "Menu", false);
            Add(Menu, "Menu", "Menu", false);
            Add(Accept, "Accept", "Menu", false);
            Add(Cancel, "Cancel", "Menu", false);
            Add(DebugMenu, "DebugMenu", "Menu", false);
        }

        static void Add(int id, string name, string category, bool userAssignable)
        {
            All[id] = new InputAction(id, name, category, userAssignable);
        }

        /// <summary>The action with that id; an id outside the configuration gets a bare, protected action.</summary>
        public static InputAction Get(int id)
        {
            InputAction action;
            if (!All.TryGetValue(id, out action))
                action = new InputAction(id, "Action" + id, "", false);
            return action;
        }
    }
}
