/// <summary>
/// Playback states of an animation, from playing or paused to stopped or cancelled.
/// </summary>
public enum AnimState{
    Play,
    Pause,
    Stopping,
    Stopped,
    Cancelled
}
