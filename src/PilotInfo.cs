using UnityEngine;

/// <summary>
/// Pilot data; the loadout is fixed, unlike a Calsatia's.
/// </summary>
[CreateAssetMenu(menuName = "Calsatias/Pilot Info")]
public class PilotInfo : PlayerInfo
{
    [Tooltip("Type of this pilot.")]
    public PilotType type;
    [Tooltip("Modules of this pilot (unlike calsatias, these are unchangeable).")]
    public ModulesLoadout pilotLoadout;
}
