/// <summary>
/// Told when its pooled root object is popped; isNew is true only for the first pop.
/// </summary>
public interface IPoppable {
    void OnPop(bool isNew);
}
