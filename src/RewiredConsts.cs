/// <summary>
/// Rewired action ids by name, as used in switch labels; the values match ButtonConstants and the Rewired
/// input configuration.
/// </summary>
public static class RewiredConsts {
    public static class Action {
        public const int Horizontal = ButtonConstants.Horizontal;
        public const int Jump = ButtonConstants.Jump;
        public const int Vertical = ButtonConstants.Vertical;
        public const int Melee = ButtonConstants.Melee;
        public const int Ranged = ButtonConstants.Ranged;
        public const int Shapeshift = ButtonConstants.Shapeshift;
        public const int Module1 = ButtonConstants.Module1;
        public const int Module2 = ButtonConstants.Module2;
        public const int OpenMenu = ButtonConstants.Menu;
        public const int Accept = ButtonConstants.Accept;
        public const int Cancel = ButtonConstants.Cancel;
        public const int Start = ButtonConstants.Start;
    }
}
