/// <summary>
/// Can be shown and hidden, e.g. for blinking.
/// </summary>
public interface IVisible {
    void SetVisible(bool visible);
}
