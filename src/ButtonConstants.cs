/*
 * Integer action ids for the Rewired input system. Each one is tagged with ActionIdFieldInfo,
 * which gives it a category and a display name so it can be referred to by name.
 */
using Rewired.Dev;
using UnityEngine;

//documented here so they can be used in annotations
//no actual logic encoded here, but might as well 
public static class ButtonConstants {
    [ActionIdFieldInfo(categoryName = "Movement", friendlyName = "Horizontal Movement")]
    public const int Horizontal = 0;
    [ActionIdFieldInfo(categoryName = "Movement", friendlyName = "Vertical Movement")]
    public const int Vertical = 2;

    /// <summary>
    /// The ids do not follow declaration order: Jump is 1, between the two movement axes, and Start
    /// (12) is declared before Menu (8). Each value must equal the id of the same action in the
    /// Rewired input setup, not its position here.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Action", friendlyName = "Jump")]
    public const int Jump = 1;
    [ActionIdFieldInfo(categoryName = "Action", friendlyName = "Melee Attack")]
    public const int Melee = 3;
    [ActionIdFieldInfo(categoryName = "Action", friendlyName = "Ranged Attack")]
    public const int Ranged = 4;
    [ActionIdFieldInfo(categoryName = "Action", friendlyName = "Shapeshift")]
    public const int Shapeshift = 5;
    [ActionIdFieldInfo(categoryName = "Action", friendlyName = "Left Module")]
    public const int Module1 = 6;
    [ActionIdFieldInfo(categoryName = "Action", friendlyName = "Right Module")]
    public const int Module2 = 7;


    [ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Start Player")]
    public const int Start = 12;
    [ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Open Close Menu")]
    public const int Menu = 8;
    [ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Accept")]
    public const int Accept = 9;
    [ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Cancel")]
    public const int Cancel = 10;
    /// <summary>
    /// Debug_Menu is 13, and no constant here uses 11.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Debug Menu")]
    public const int Debug_Menu = 13;
}
