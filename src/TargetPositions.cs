/*
 * Keeps the registered target positions of actors and finds nearby spots that stay clear of them.
 * Register takes a holder from a pooled queue and Unregister returns it, so holders are reused
 * rather than allocated each time. GetNonOverlapTargetPosition clamps a position into a
 * noise-shifted vertical band. It then searches outward in rings of growing grid distance for the
 * first spot lying more than 2 units from every registered position.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetPositions {

    private class TargetPosition {

        public BaseActor actor;
        public Vector2 position;

    }

    /// <summary>
    /// This is a squared distance, so positions within 2 units count as overlapping.
    /// </summary>
    private const float SquaredOverlapDistance = 4;
    private const int MaxDistance = 100;
    private const float VerticalLimitNoise = 0.3f;

    private List<TargetPosition> _activePositions = new List<TargetPosition>();
    private Queue<TargetPosition> _positionPool = new Queue<TargetPosition>();

    public void RegisterTargetPosition(BaseActor actor, Vector2 position) {
        TargetPosition targetPosition = DequeuePosition();
        targetPosition.actor = actor;
        targetPosition.position = position;
        _activePositions.Add(targetPosition);
    }

    /// <summary>
    /// Removes only the first entry for this actor and returns false when it has none.
    /// </summary>
    public bool UnregisterTargetPosition(BaseActor actor) {
        bool found = false;
        for (int i = 0; i < _activePositions.Count && !found; i++) {
            if (_activePositions[i].actor == actor) {
                _positionPool.Enqueue(_activePositions[i]);
                _activePositions.RemoveAt(i);
                found = true;
            }
        }
        return found;
    }

    public Vector2 GetNonOverlapTargetPosition(Vector2 position, float minY, float maxY) {
        // A band of zero height is left as is; otherwise each limit is shifted independently by
        // RandomUtils.Noise with 0.3.
        if (minY != maxY) {
            minY += RandomUtils.Noise(VerticalLimitNoise, true);
            maxY += RandomUtils.Noise(VerticalLimitNoise, true);
        }

        // Limit current position
        position.y = position.y.Cap(minY, maxY);

        Vector2 resultPosition = position;
        bool found = false;
        // d is the Manhattan distance on a whole-unit grid: d = 0 tests the clamped position
        // itself, and up to 100 rings are tried before falling back to that position.
        for (int d = 0; d < MaxDistance && !found; d++) {
            found = GetNonOverlapTargetPositionAtDistance(position, out resultPosition, d, minY, maxY);
        }

        if (!found) {
            // Simply return original position if no free space is found
            resultPosition = position;
        }

        return resultPosition;
    }

    private bool GetNonOverlapTargetPositionAtDistance(Vector2 position, out Vector2 nonOverlapPosition, int distance, float minY, float maxY) {
        nonOverlapPosition = Vector2.zero;
        bool found = false;
        // Example for distance 2: x = 0, 1, 2 gives offsets (0,±2), (±1,±1) and (±2,0). For each x
        // the order is left-up, right-up, left-down, right-down.
        for (int x = 0; x <= distance && !found; x++) {
            int y = distance - x;
            found = CheckPosition(position, out nonOverlapPosition, -x, +y, minY, maxY);
            found = found || CheckPosition(position, out nonOverlapPosition, +x, +y, minY, maxY);
            found = found || CheckPosition(position, out nonOverlapPosition, -x, -y, minY, maxY);
            found = found || CheckPosition(position, out nonOverlapPosition, +x, -y, minY, maxY);
        }
        return found;
    }

    private bool CheckPosition(Vector2 position, out Vector2 nonOverlapPosition, int xOffset, int yOffset, float minY, float maxY) {
        nonOverlapPosition = position + new Vector2(xOffset, yOffset);
        // Spots outside the band are rejected before any overlap test.
        bool valid = nonOverlapPosition.y >= minY;
        valid = valid && nonOverlapPosition.y <= maxY;
        for (int i = 0; i < _activePositions.Count && valid; i++) {
            valid = !IsOverlapping(nonOverlapPosition, _activePositions[i].position);
        }

        return valid;
    }

    private TargetPosition DequeuePosition() {
        TargetPosition position;
        if (_positionPool.Count > 0) {
            position = _positionPool.Dequeue();
        } else {
            position = new TargetPosition();
        }
        return position;
    }

    private bool IsOverlapping(Vector2 pos1, Vector2 pos2) {
        return (pos1 - pos2).sqrMagnitude <= SquaredOverlapDistance;
    }
}
