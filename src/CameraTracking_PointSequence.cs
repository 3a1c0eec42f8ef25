/*
 * After preload, pans the camera in a straight line from one track point to the next. It holds
 * TrackPosition mode so player tracking stays paused, then returns to Normal mode.
 */
using System.Collections;
using UnityEngine;

public class CameraTracking_PointSequence : CameraTracking_Players
{
    [System.Serializable]
    public class TrackPoint
    {
        public GameObject trackable;
        public float postTrackDelay;
        public float trackSpeed = 5;
    }

    public Vector2 pointTrackOffset;
    [ArrayElementTitle("trackable")]
    public TrackPoint[] trackPoints;

    protected override void Initialize()
    {
        base.Initialize();
        _trackPositions.Clear();
        _trackPositions.Add(Vector2.zero);
        Managers.Event.onPreloadComplete += StartTracking;
    }

    private void StartTracking()
    {
        StartCoroutine(TrackCoroutine());
    }

    private IEnumerator TrackCoroutine()
    {
        // No target is given, so the target becomes the capped origin. The pan then sets the
        // camera position directly every frame.
        SetTrackingMode(CameraTrackingModeEnum.TrackPosition);

        Vector2 start = GetTrackPointPosition(0);

        // Starts at index 1 because each leg runs from the previous point. The trackSpeed and
        // postTrackDelay of point 0 are never read.
        for (int i = 1; i < trackPoints.Length; i++)
        {
            Vector2 end = GetTrackPointPosition(i);
            Vector2 v = end - start;

            // The leg lasts distance divided by speed. For example, 10 units at a trackSpeed of 5
            // takes 2 s.
            yield return TimeUtils.TransitionCoroutine_Frame((float x) => { SetCameraPosition(Vector2.Lerp(start, end, x)); }, v.magnitude / trackPoints[i].trackSpeed);

            start = end;
            if (trackPoints[i].postTrackDelay > 0)
            {
                yield return new WaitForSeconds(trackPoints[i].postTrackDelay);
            }
        }

        SetTrackingMode(CameraTrackingModeEnum.Normal);
    }

    private Vector2 GetTrackPointPosition(int index)
    {
        // Capped like every other camera target, so the pan stays within the camera bounds.
        return _cameraManager.CapCameraPosition(trackPoints[index].trackable.GetPosition() + pointTrackOffset);
    }
}
