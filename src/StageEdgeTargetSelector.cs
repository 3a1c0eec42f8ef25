/*
 * Moves the entity along a fixed direction while holding it a random height above the ground,
 * chosen once in Initialize between minGroundDistance and maxGroundDistance. Unless the entity is
 * mind controlled, each Retarget sets a target ten direction-lengths ahead, lifted above the
 * higher ground of the current and target x.
 */
using UnityEngine;

[System.Serializable]
public partial class StageEdgeTargetSelector : BaseTargetSelector {
    private const float TargetPositionMultiplier = 10;
    public Vector2 movementDirection;
    public float minGroundDistance;
    public float maxGroundDistance;

    private TerrainManager _terrainManager;
    private float _groundDistance;

    protected override void Initialize() {
        base.Initialize();

        _terrainManager = Managers.Terrain;
        _groundDistance = UnityEngine.Random.Range(minGroundDistance, maxGroundDistance);
    }

    public override bool Retarget() {
        bool targetFound = false;

        // Mind-controlled entities get no new target, and Retarget returns false.
        if (!_entity.IsMindControlled()) {
            Vector2 targetPosition = GetPosition();
            if (!_entity.IsMindControlled()) {
                targetPosition += movementDirection * TargetPositionMultiplier;
            }

            float currentGround = _terrainManager.GetGroundAt(GetPosition().x);
            float targetGround = _terrainManager.GetGroundAt(targetPosition.x);

            // We use the higher of both (current and target) so that all enemies 
            // attain this ground distance when changing directions (upon reaching stage edge).
            targetPosition.y = Mathf.Max(currentGround, targetGround) + _groundDistance;

            _targeting.SetTargetPosition(targetPosition);
            targetFound = true;
        }

        return targetFound;
    }
}
