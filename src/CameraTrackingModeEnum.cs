/// <summary>
/// Camera tracking modes: normal, tracking a position, or stopped.
/// </summary>
public enum CameraTrackingModeEnum {
    Normal,
    TrackPosition,
    Stop
}
