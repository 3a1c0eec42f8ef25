/*
 * Picks a target for an entity to follow and hands it to the shared targeting with an offset on
 * one side of that target. Initialize caches the target manager and starts on a random side. When
 * following friendly targets, each Retarget prefers the entity's master; otherwise, or when that
 * master is inactive, it asks the target manager for a random target.
 */
using UnityEngine;

[System.Serializable]
public partial class FollowTargetSelector : BaseTargetSelector {
    [Tooltip("Target types that this enemy chases, in preferential order.")]
    public TargetTypeEnum[] targetTypes = { TargetTypeEnum.Actor };

    /// <summary>
    /// This is the offset kept from the target, passed through FlipIfNeeded with the chosen side
    /// before use.
    /// </summary>
    public Vector2 targetDistance = new Vector2(5f, 5f);

    public bool followFriendlyTargets;
    public bool alternateLeftAndRight;

    private TargetManager _targetManager;
    private bool _left;

    protected override void Initialize() {
        base.Initialize();

        _targetManager = Managers.Target;

        _left = RandomUtils.Bool();

        SetTargetDistance(targetDistance);
    }

    public void SetTargetDistance(Vector2 distance) {
        targetDistance = distance;
    }

    public override bool Retarget() {
        bool targetFound = false;

        ITarget targetOfChoice = null;

        if (followFriendlyTargets) {
            targetOfChoice = _entity.GetMaster();
        }

        // Falls back to a random target when not following friends or when the master is missing
        // or inactive.
        if (!ObjectUtils.IsActive(targetOfChoice)) {
            targetOfChoice = _targetManager.GetRandomTarget(_entity.GetFaction(), targetTypes, followFriendlyTargets, _entity);
        }

        if (ObjectUtils.IsActive(targetOfChoice)) {
            // Either swaps sides on every retarget or picks the side by whether the target lies to
            // the right of this entity's position.
            if (alternateLeftAndRight) {
                _left = !_left;
            } else {
                _left = targetOfChoice.GetPosition().x > GetPosition().x;
            }
            Vector2 shiftedDistance = targetDistance.FlipIfNeeded(_left);

            _targeting.SetTarget(targetOfChoice, shiftedDistance, followFriendlyTargets, followFriendlyTargets);
            targetFound = true;
        }

        return targetFound;
    }
}
