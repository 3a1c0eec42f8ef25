/*
 * Serializable per-ammo-type settings: an icon, a capacity, and two refill rates, one timed per
 * tick and one per pickup.
 */
using System;
using UnityEngine;

[Serializable]
public class AmmoInfo
{
    [Tooltip("Icon representing this ammo type.")]
    public Sprite icon;
    [Tooltip("Maximum amount of ammo.")]
    public int baseMax = 20;
    [Tooltip("How often ammo is auto-generated in action scenes.")]
    public float tickTime = 5f;
    [Tooltip("How much is restored per tick.")]
    public int reloadPerTick = 1;
    [Tooltip("How much is restored per ammo pickup.")]
    public int reloadPerPickup = 20;
}
