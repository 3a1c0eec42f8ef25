/// <summary>
/// Empty abstract base shared by the managers, adding nothing to SafeBehaviour.
/// </summary>
public abstract class BaseManager : SafeBehaviour
{
}
