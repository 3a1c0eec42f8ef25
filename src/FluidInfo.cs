/*
 * Designer asset for a fluid. It keeps two physics sets, one for players and one for every other
 * PhysicalObject, and picks between them with IsPlayer. Each public getter picks the set and then
 * derives a value. The speed factor is blended by submersion, the maximum sink speed is optionally
 * scaled by the sinker's height, and the damp rate is optionally scaled by submersion. The splash
 * fields are plain data.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Calsatias/Fluid Info")]
public class FluidInfo : ScriptableObject
{
    [System.Serializable]
    public class FluidPhysics
    {
        [Tooltip("Speed multiplier when the actor is submerged.")]
        public float submergedSpeedFactor;

        [Tooltip("Rate at which actor speed decreases per second while submerged.")]
        public Vector2 dampRate;
        [Tooltip("If true, the above damp rate is applied when fully submerged, and reduced proportionally when not fully submerged. " +
            "If false, the damp rate is fully applied as soon as the actor touches the fluid.")]
        public bool adjustDampRateBySubmersion;

        [Tooltip("Sinking speed while submerged.")]
        public DiffFloat sinkSpeed;
        [Tooltip("If true, the above sink speed is adjusted by the actor's height (taller = faster sinking).")]
        public bool adjustSinkSpeedByHeight;
    }


    [Tooltip("Type of this fluid.")]
    public FluidEnum type;
    [Tooltip("Is full submersion in this fluid instantly lethal?")]
    public bool isSubmersionLethal;
    [Tooltip("If true, sinking is disabled until the stage intro ends.")]
    public bool disableSinkingDuringIntro;

    [Space]
    [Tooltip("Physical properties of this fluid when applied to players.")]
    public FluidPhysics playerPhysics;
    [Space]
    [Tooltip("Physical properties of this fluid when applied to enemies.")]
    public FluidPhysics nonPlayerPhysics;

    [Header("Splash")]
    [Tooltip("Prefab for the splash effect caused by any object entering or exiting this fluid.")]
    public PoolObject splashPrefab;
    [Tooltip("Vertical distance between fluid level and the point of splash generation.")]
    public float splashMarginY;
    [Tooltip("Sound played when something causes a splash.")]
    public AudioClip splashSound;


    private FluidPhysics GetPhysics(PhysicalObject sinker)
    {
        return sinker.IsPlayer() ? playerPhysics : nonPlayerPhysics;
    }

    public float GetSpeedFactor(PhysicalObject sinker, float submersion)
    {
        FluidPhysics physics = this.GetPhysics(sinker);

        // Submersion acts as the lerp factor, and Mathf.Lerp clamps it to 0..1. With
        // submergedSpeedFactor 0.5 and submersion 0.5 the result is 0.75, and with no submersion
        // it is 1.
        return Mathf.Lerp(1f, physics.submergedSpeedFactor, submersion);
    }
    public float GetMaxSinkSpeed(PhysicalObject sinker)
    {
        FluidPhysics physics = this.GetPhysics(sinker);

        // The DiffFloat is converted to a plain float at this point.
        float maxSpeed = physics.sinkSpeed;

        if (physics.adjustSinkSpeedByHeight)
        {
            // The sink speed is multiplied by the bounds height, so a sink speed of 2 on an actor
            // 3 units tall gives 6.
            maxSpeed *= sinker.GetBounds().size.y;
        }

        return maxSpeed;
    }
    public Vector2 GetDampRate(PhysicalObject sinker, float submersion)
    {
        FluidPhysics physics = this.GetPhysics(sinker);

        Vector2 dampRate = physics.dampRate;

        if (physics.adjustDampRateBySubmersion)
        {
            // Unlike the speed factor, this value is not clamped. Submersion 0.5 turns (4,2) into
            // (2,1), and values outside 0..1 pass straight through.
            dampRate *= submersion;
        }

        return dampRate;
    }
}
