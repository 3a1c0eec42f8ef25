/*
 * Moves the camera toward a target built from positions that subclasses provide. While the
 * component is enabled, one coroutine eases the camera toward _targetPosition every frame with
 * SmoothDamp, and another rebuilds the target every trackingTargetUpdateInterval, but only in
 * Normal mode. The target is the centre of the bounding box of the track positions. It may be
 * lowered when focusing on the ground and is then capped by the camera manager. SetTrackingMode
 * switches between following, holding a fixed capped point and stopping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base class for camera tracking.
/// Tracks a given list of positions.
/// </summary>
public abstract class CameraTracking : SafeBehaviour
{
    private Vector3 _currentVelocity = Vector3.zero;

    public float trackingTargetUpdateInterval = 0.1f;
    public float maxCameraSpeed = 20;
    [Tooltip("Minimum time that will take the camera to move towards the target destination, and slow down to settle on it.")]
    public float smoothTime = 0.5f;
    [Tooltip("When the camera is forced to move upwards, the screen top will never be further than this from the highest character (as a ratio of the screen height).")]
    public float maxCameraTopMargin = 0.2f;
    [Tooltip("Offset applied to the camera tracking position. For debug or footage recording purposes.")]
    public Vector2 trackOffset;

    protected CameraManager _cameraManager;

    protected List<Vector2> _trackPositions = new List<Vector2>();
    private Vector2 _targetPosition;

    private CameraTrackingModeEnum _trackingMode;

    private bool _focusOnGround;

    protected override void Initialize()
    {
        base.Initialize();
        _cameraManager = Managers.Camera;
        
        Scene scene = Managers.Scene.GetScene();
        // Tracking stays enabled only in a scene that has scrolling turned on.
        enabled = (scene != null && scene.enableScrolling);

        SetFocusOnGround(Managers.Scene.IsActionScene());
    }

    void OnEnable()
    {
        EnsureInitialized();
        StartCoroutine(MoveCameraCoroutine());
        StartCoroutine(UpdateTargetPositionCoroutine());
    }

    private IEnumerator MoveCameraCoroutine()
    {
        WaitForEndOfFrame wait = new WaitForEndOfFrame();

        while (true)
        {
            if (_trackingMode != CameraTrackingModeEnum.Stop)
            {
                _cameraManager.SetCameraPosition(Vector3.SmoothDamp(_cameraManager.GetCameraPosition(), _targetPosition, ref _currentVelocity, smoothTime, maxCameraSpeed));
            }

            yield return wait;
        }
    }

    private IEnumerator UpdateTargetPositionCoroutine()
    {
        // The interval is read once when the coroutine starts, so changing the field later does
        // not affect a running loop.
        WaitForSeconds wait = new WaitForSeconds(trackingTargetUpdateInterval);

        while (true)
        {
            if(_trackingMode == CameraTrackingModeEnum.Normal)
            {
                // In TrackPosition and Stop modes the target set by SetTrackingMode is left alone.
                UpdateTargetPosition();
            }

            yield return wait;
        }
    }

    public void SetFocusOnGround(bool focusOnGround)
    {
        _focusOnGround = focusOnGround;
    }

    public void JumpToTarget()
    {
        UpdateTargetPosition();
        // Snaps the camera straight to the new target, with no smoothing.
        SetCameraPosition(_targetPosition);
    }
    protected void SetCameraPosition(Vector2 position)
    {
        _cameraManager.SetCameraPosition(position);
    }

    public void SetTrackingMode(CameraTrackingModeEnum mode, Vector2 targetPosition = default)
    {
        _trackingMode = mode;
        switch (mode)
        {
            case CameraTrackingModeEnum.Normal:
                UpdateTargetPosition();
                break;
            case CameraTrackingModeEnum.TrackPosition:
                _targetPosition = _cameraManager.CapCameraPosition(targetPosition);
                break;
            case CameraTrackingModeEnum.Stop:
                // Stop targets this object's own position, and MoveCameraCoroutine stops moving
                // the camera in this mode.
                _targetPosition = GetPosition();
                break;
        }
    }

    public float GetTrackingTime()
    {
        // Estimates the travel time as if the camera moved at maxCameraSpeed the whole way. For
        // example, 10 units at 20 gives 0.5 s.
        return (_targetPosition - GetPosition()).magnitude / maxCameraSpeed;
    }

    private void UpdateTargetPosition()
    {
        UpdateTrackPositions();

        if (_trackPositions.Count > 0)
        {
            _targetPosition = CalculateTargetPosition();
        }
        //If no trackPositions are given, the camera remains static in its current position.
        else
        {
            _targetPosition = _cameraManager.GetCameraPosition();
            // Clears the SmoothDamp velocity so the camera does not drift from earlier momentum
            // while nothing is tracked.
            _currentVelocity = Vector3.zero;
        }

        _targetPosition = _cameraManager.CapCameraPosition(_targetPosition);
    }

    private Vector2 CalculateTargetPosition()
    {
        // Seeded with opposite extremes, so the first track position sets both bounds.
        Vector2 min = SpaceConstants.VeryFarAway;
        Vector2 max = -min;

        for (int i = 0; i < _trackPositions.Count; i++)
        {
            min = Vector2.Min(min, _trackPositions[i]);
            max = Vector2.Max(max, _trackPositions[i]);
        }

        Vector2 target = (min + max) / 2;

        if (_focusOnGround)
        {
            //Only go up...
            float cameraHeight = _cameraManager.GetCameraBounds().size.y;
            // Worked example: with a camera height of 10 and a margin of 0.2, the cap is max.y -
            // 3, so the top of the view sits at most 2 above the highest point. If min.y is 0 and
            // max.y is 2, the midpoint 1 is lowered to -1. If max.y is 10, the midpoint 5 stays
            // under the cap of 7.
            float topPlayerCameraMargin = (max.y - (cameraHeight * (0.5f - maxCameraTopMargin)));
            target.y = Mathf.Min(target.y, topPlayerCameraMargin);
        }

        // The offset is added before UpdateTargetPosition caps the result.
        target += trackOffset;

        return target;
    }
    protected abstract void UpdateTrackPositions();
}
