using UnityEngine;

/// <summary>
/// Scriptable object containing the stage specific parameters for a given stage in an action game mode. In urban siege, wheather
/// it's a stage or an intermission. In planetary invasion, it's a normal stage or a boss. These parameters are often overriden by external sources, such as
/// the GameState's current actionModifier object (if not null).
/// </summary>
public class ActionStageInfo : StageInfo {
    [Header("Enemy Values")]
    [Tooltip("How many planetary resistance points are substracted when this stage is destroyed?")]
    public int resistancePoints;
    [Tooltip("How much does the destruction of this stage make the planetary shield retreat?")]
    public int shieldRetreat;
    [Tooltip("Value added to the last objective when it is destroyed. Primarily used to add bonus drops when a convoy is successfully intercepted.")]
    public DiffInt bonusValue;
    [Tooltip("If the stage is a boss, sprite of the related event for the planetary resistance bar.")]
    public Sprite eventIcon;

    /// <summary>
    /// Overrides the base value with this stage's inspector setting.
    /// </summary>
    public override int GetResistancePoints() {
        return resistancePoints;
    }
}
