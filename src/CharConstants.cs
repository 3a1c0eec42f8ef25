/*
 * Maps each icon name to one character so button, direction and symbol icons can sit inline in
 * text strings. The characters run in sequence from U+0090 to U+00B3, and every constant is a
 * distinct code point.
 */
using UnityEngine;

public static class CharConstants {
    /// <summary>
    /// Scrap through Core take the consecutive code points U+0090 to U+009F, one per name, in
    /// declaration order.
    /// </summary>
    public const string Scrap = "\u0090";
    public const string Down = "\u0091";
    public const string DownForward = "\u0092";
    public const string Forward = "\u0093";
    public const string UpForward = "\u0094";
    public const string Up = "\u0095";
    public const string Back = "\u0096";
    public const string Jump = "\u0097";
    public const string Melee = "\u0098";
    public const string Ranged = "\u0099";
    public const string Shapeshift = "\u009A";
    public const string LeftModule = "\u009B";
    public const string RightModule = "\u009C";
    public const string Ultimate = "\u009D";
    public const string Star = "\u009E";
    public const string Core = "\u009F";
    public const string NoBreakSpace = "\u00A0"; //160 => unicode "NO-BREAK SPACE" - Regular non-breaking space
    //these are text versions of each button (no actual sprites attached)
    public const string Button = "¡"; //161
    public const string ButtonUp = "¢"; //162
    public const string LargeButton = "£"; //163
    public const string LargeButtonUp = "¤"; //164
    public const string Key = "¥"; //165
    public const string KeyUp = "¦"; //166
    public const string LargeKey = "§"; //167
    public const string LargeKeyUp = "¨"; //168
    //used to compensate button text sizes
    public const string PostButtonSpace = "©"; //169
    /// <summary>
    /// The PSX and Switch names continue the numbering from 170 to 177, and Return and Start take
    /// 178 and 179.
    /// </summary>
    public const string PSX_Square = "ª"; //170
    public const string PSX_Cross = "«"; //171
    public const string PSX_Triangle = "¬"; //172
    /// <summary>
    /// PSX_Circle is written as an escape because code point 173 is the soft hyphen, which usually
    /// renders as nothing in an editor.
    /// </summary>
    public const string PSX_Circle = "\u00AD"; //173
    public const string Switch_DpadDown = "®"; //174
    public const string Switch_DpadRight = "¯"; //175
    public const string Switch_DpadUp = "°"; //176
    public const string Switch_DpadLeft = "±"; //177
    public const string Return = "²";//178
    public const string Start = "³";//179
}
