/*
 * Display data for one controller button: long and short labels, a color, and a ButtonEnum plus an
 * optional element id, default -1, that GetButton also matches.
 */
using UnityEngine;

public class ControllerButton
{
    public string longName;
    public string shortName;
    public Color color;
    public ButtonEnum button;
    public int nonButtonId;

    public ControllerButton(string longName, string shortName, Color color, ButtonEnum button, int nonButtonId = -1)
    {
        this.longName = longName;
        this.shortName = shortName;
        this.color = color;
        this.button = button;
        this.nonButtonId = nonButtonId;
    }
}
