/// <summary>
/// Shows the boss UI and sets the boss name, which each subclass supplies, when spawned. It reports
/// PostSpawn as its spawn order and uses the canvas manager cached in Initialize.
/// </summary>
public abstract class BaseBossName : BaseSpawner
{
    private CanvasManager _canvasManager;

    protected abstract string GetBossName();

    protected override void Initialize()
    {
        base.Initialize();
        _canvasManager = Managers.Canvas;
    }

    public override void Spawn()
    {
        _canvasManager.EnableBossUI(true);
        _canvasManager.SetBossName(GetBossName());
    }

    public override SpawnOrderEnum GetSpawnOrder()
    {
        return SpawnOrderEnum.PostSpawn;
    }
}
