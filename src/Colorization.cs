/*
 * Plain data record: colorize source, type, color and strength.
 */
using UnityEngine;

public class Colorization {
    public ColorizeSourceEnum source;
    public ColorizeType type;
    public Color color;
    public float strength;
}
