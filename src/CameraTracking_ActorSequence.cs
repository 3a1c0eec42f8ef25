/*
 * Before handing over to player tracking, walks the camera through a list of scene objects. After
 * preload it snaps to the first object. For each TrackPoint it then applies that point's speed,
 * smooth time and ground focus, and waits trackTime while the base's periodic update aims at the
 * object plus its offset. At the end it restores the original speed and smooth time, turns ground
 * focus on and switches track positions to the players.
 */
using System.Collections;
using UnityEngine;

public class CameraTracking_ActorSequence : CameraTracking_Players
{
    [System.Serializable]
    public class TrackPoint
    {
        public GameObject trackable;
        public Vector2 offset;
        public float trackTime = 1;
        public float maxCameraSpeed = 20;
        public float smoothTime = 0.5f;
        public bool focusOnGround = true;
    }

    [ArrayElementTitle("trackable")]
    public TrackPoint[] trackPoints;

    private TrackPoint _currentTrackPoint;
    private bool _isTrackingPlayers;

    protected override void Initialize()
    {
        base.Initialize();
        // Reads element 0, so trackPoints must contain at least one entry.
        _currentTrackPoint = trackPoints[0];
        Managers.Event.onPreloadComplete += StartTracking;
    }

    private void StartTracking()
    {
        StartCoroutine(TrackCoroutine());
    }

    private IEnumerator TrackCoroutine()
    {
        // Saved here so the values can be restored after the sequence.
        float baseSpeed = maxCameraSpeed;
        float baseSmoothTime = smoothTime;

        _isTrackingPlayers = false;
        _currentTrackPoint = trackPoints[0];

        // Snaps to the first point. Because _isTrackingPlayers is false, JumpToTarget gets its
        // target from trackPoints[0].
        JumpToTarget();

        for (int i = 0; i < trackPoints.Length; i++)
        {
            _currentTrackPoint = trackPoints[i];
            maxCameraSpeed = _currentTrackPoint.maxCameraSpeed;
            smoothTime = _currentTrackPoint.smoothTime;
            SetFocusOnGround(_currentTrackPoint.focusOnGround);

            yield return new WaitForSeconds(_currentTrackPoint.trackTime);
        }

        _isTrackingPlayers = true;
        maxCameraSpeed = baseSpeed;
        smoothTime = baseSmoothTime;
        SetFocusOnGround(true);
    }

    protected override void UpdateTrackPositions()
    {
        if (_isTrackingPlayers)
        {
            base.UpdateTrackPositions();
        }
        else
        {
            _trackPositions.Clear();
            // A single position means the bounding-box midpoint is exactly the trackable's
            // position plus its offset.
            _trackPositions.Add(_currentTrackPoint.trackable.GetPosition() + _currentTrackPoint.offset);
        }
    }
}
