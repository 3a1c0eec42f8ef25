/// <summary>
/// CRT display effect options: full effect, blur only, or off.
/// </summary>
public enum CRTModeEnum {
    Full = 10,
    BlurOnly = 20,
    Off = 30
}
