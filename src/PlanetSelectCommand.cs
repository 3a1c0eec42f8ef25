/// <summary>
/// Abstract planet option that lets menus ask for its world type and reveal state.
/// </summary>
internal abstract class PlanetSelectCommand : BaseCommand
{
    public abstract WorldType GetWorldType();

    public abstract bool IsWorldRevealed();
}
