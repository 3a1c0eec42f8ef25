/*
 * Acts as a lightning strike that grows downward segment by segment until it nears the terrain,
 * may fork into further strikes, and flashes the screen. Each new segment may spawn a branch,
 * which splits the remaining branch budget between this strike and the new one. When the strike
 * becomes active, it spawns an explosion at the current segment position. ShootFrom starts a
 * coroutine that flashes a warning color and then the lightning color.
 */
using System.Collections;
using UnityEngine;

public class StormLightning : Lightning
{
    [Header("Flash")]
    public Color warningFlashColor;
    public Color lightningFlashColor;

    [Header("Branching")]
    [Tooltip("Chance per segment that the lightning will fork out into another.")]
    public DiffFloat branchChance = 0f;
    [Tooltip("Maximum branches that this lightning can spawn.")]
    public DiffInt maxBranches = 1;
    [Tooltip("Only ever branch into another lightning on segments that are within the camera bounds.")]
    public bool onlyBranchOnScreen = true;

    [Header("Ground Explosion")]
    public float groundClearance;
    public Explosion explosionPrefab;
    public Damage explosionDamage;
    public float lightningFlashDelay = 0.1f;

    private CanvasManager _canvasManager;

    protected int _remainingBranches;

    protected override void Initialize()
    {
        base.Initialize();
        _canvasManager = Managers.Canvas;

        // Subscribed once in Initialize, so pooled reuse does not add duplicate handlers.
        activeEvent += OnActive;
    }

    public override void OnPop(bool isNew)
    {
        base.OnPop(isNew);
        // With the default maxBranches of 1 this leaves 0, so no branching happens; a value of 5
        // allows 4 branches across the whole strike tree.
        _remainingBranches = (int) maxBranches - 1;
    }

    public override void ShootFrom(BaseGun gun, Vector2 unaryVector)
    {
        base.ShootFrom(gun, unaryVector);

        StartCoroutine(LightningFlashCoroutine());
    }

    protected override OrientedProjectileSegment CreateSegment()
    {
        OrientedProjectileSegment segment = base.CreateSegment();
        // The budget is checked first, so no random value is drawn once branches are used up, and
        // a branchChance of 0 never forks.
        if ((_remainingBranches > 0) && (Random.value < branchChance) &&
            (!onlyBranchOnScreen || IsSegmentOnScreen()))
        {
            CreateBranch();
        }

        return segment;
    }

    private void CreateBranch()
    {
        // Example: with 4 remaining, the decrement leaves 3, the new strike gets 3 / 2 = 1, and
        // this strike keeps 2.
        _remainingBranches--;
        // Spawn lightning strike
        StormLightning newStrike = (StormLightning)_pool.PopFromPool<IPoolObject>(Prefab, transform.parent);
        int remainingBranches = _remainingBranches / 2;
        newStrike._remainingBranches = remainingBranches;
        // The branch inherits this strike's remaining segment count instead of starting fresh.
        newStrike._remainingSegments = _remainingSegments;
        _remainingBranches -= remainingBranches;

        // Shoots towards a random direction (random is forward-backward down)
        Vector2 newDir = DirectionUtils.EnumToUnaryVector(DirectionUtils.TurnDirection(_direction, RandomUtils.Sign()));
        newStrike.ShootFrom(_gun, newDir);
        // The position is set after ShootFrom, so the branch starts from this strike's current
        // segment.
        newStrike.SetPosition(_segmentPosition);

    }

    protected override bool KeepCreatingSegments()
    {
        // Stops once the segment is within groundClearance of the terrain height at its x; for
        // example, with ground at 0 and clearance 1, it stops at y of 1 or below.
        return (_segmentPosition.y - groundClearance > Managers.Terrain.GetGroundAt(_segmentPosition.x)) && base.KeepCreatingSegments();
    }

    protected override Direction GetNextDirection()
    {
        // Forward and Back are turned to their downward diagonals, and every other direction uses
        // the base rule.
        switch (_direction)
        {
            case Direction.Forward:
                return Direction.DownForward;
            case Direction.Back:
                return Direction.DownBack;
            default:
                return base.GetNextDirection();
        }
    }

    private void OnActive()
    {
        Explosion explosion = Managers.Pool.PopFromPool<Explosion>(explosionPrefab);
        if (explosion != null)
        {
            explosion.SetDamage(new ActualDamage(explosionDamage), this);
            // The explosion deals explosionDamage with this strike as its source, and its volume
            // factor is set to zero.
            explosion.SetVolumeFactor(0f);
            explosion.Init(_segmentPosition);
        }
    }

    private IEnumerator LightningFlashCoroutine()
    {
        // Timeline with a delay of 0.1: the warning flash comes 0.1s after firing, and the
        // lightning flash comes at 0.2s plus warningTime, lasting lifeTime.
        yield return new WaitForSeconds(lightningFlashDelay);

        _canvasManager.CycleFullScreenFilter(warningFlashColor, 0.1f);
        yield return new WaitForSeconds(warningTime + lightningFlashDelay);
        _canvasManager.CycleFullScreenFilter(lightningFlashColor, lifeTime);
    }
}
