/*
 * Serializable settings holding an offset and per-axis flags; by default the offset is zero, X and
 * Y are on and Z is off.
 */
using System;
using UnityEngine;

[Serializable]
public class MoveParams {
    public static readonly MoveParams Default = new MoveParams();
    
    public Vector3 offset;
    public bool moveX;
    public bool moveY;
    public bool moveZ;
    
    public MoveParams() : this(Vector3.zero) {}

    public MoveParams(Vector3 offset, bool moveX = true, bool moveY = true, bool moveZ = false) {
        this.offset = offset;
        this.moveX = moveX;
        this.moveY = moveY;
        this.moveZ = moveZ;
    }
}
