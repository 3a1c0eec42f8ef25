/*
 * Base for gameplay scenes. It tells the time manager when a game scene starts and, through the
 * scene-change event, when it ends. Horizon, lighting and item scaling are passed on to the scene
 * components manager.
 */
using UnityEngine;

public abstract class GameSceneManager : BaseSceneManager
{
    protected TimeManager _timeManager;
    protected SceneComponentsManager _componentsManager;
    protected DeathManager _deathManager;
    protected MusicManager _musicManager;

    protected override void Initialize()
    {
        base.Initialize();

        _timeManager = Managers.Time;
        _componentsManager = Managers.SceneComponents;
        _deathManager = Managers.GetManager<DeathManager>();
        _musicManager = Managers.Music;

        // Paired with OnGameSceneEnded in OnSceneChange, which the subscription on the next line
        // hooks up.
        _timeManager.OnGameSceneStarted();
        _eventManager.onSceneChange += OnSceneChange;
    }

    public override float GetHorizonLevel()
    {
        return _componentsManager.GetHorizonLevel();
    }

    public override void UpdateLight()
    {
        _componentsManager.UpdateLight();
    }

    public void ScaleItem(GameObject item, float scale)
    {
        _componentsManager.ScaleItem(item, scale);
    }

    public void OnSceneChange()
    {
        _timeManager.OnGameSceneEnded();
    }
}
