/*
 * Runs a combat stage. After preload it may show a timed intro banner naming the mission, then
 * starts the stage through the base OnStageStart. When a player joins by selecting a calsatia, it
 * damages enemy actors and asks the victory manager whether the stage is over. Ending a final-boss
 * scene without failure saves the run history and goes to the credits instead of taking the base
 * scene-end path.
 */
using System.Collections;

public class ActionSceneManager : StageSceneManager
{
    private TargetManager _targetManager;
    private VictoryManager _victoryManager;
    private DebugManager _debugManager;

    protected override void Initialize()
    {
        base.Initialize();

        _targetManager = Managers.Target;
        _victoryManager = Managers.Victory;
        _debugManager = Managers.Debug;

        _canvasManager.ShowUI(UIDisplayEnum.CurrentWorld, UIDisplayEnum.Scrap, UIDisplayEnum.Cores, UIDisplayEnum.Credits);
    }

    protected override void OnPreloadComplete()
    {
        EnsureInitialized();

        UpdateDifficultyDisplay();

        // Unity runs a coroutine up to its first yield inside StartCoroutine, so the play state
        // leaves Preloading during this call. It becomes StageIntro, or Playing when the intro is
        // skipped. Otherwise the base Update would raise the preload event again on the next
        // frame.
        StartCoroutine(StageStartCoroutine());
    }

    private IEnumerator StageStartCoroutine()
    {
        // Music is stopped only when the track for this stage type is not already playing, so
        // matching music carries on without a break.
        if (!_musicManager.IsPlaying(_stage.type.GetMusicUsage()))
            _musicManager.StopMusic();

        if (!_debugManager.GetFlag(DebugFlagEnum.SkipStageIntro))
        {
            SetPlayState(PlayStateEnum.StageIntro);
            Managers.Canvas.ShowMidScreenLargeText(true, GetStageStartText());

            // Waits in real time, so a scaled or paused game clock does not stretch the intro. The
            // length is the fixed intro duration plus the debug delay.
            yield return _timeManager.WaitForSecondsRealtime(TimeConstants.StageIntroDuration + Managers.Debug.GetStageIntroDelay());
            Managers.Canvas.ShowMidScreenLargeText(false, "");
        }

        OnStageStart();
    }

    public override void OnPlayerCreated(BasePlayer player, SpawnCauseEnum origin)
    {
        base.OnPlayerCreated(player, origin);

        // Only a player spawned by selecting a calsatia gets the spawn blast. Other spawn causes
        // get only the base handling.
        if (origin != SpawnCauseEnum.Player_CalsatiaSelected)
            return;

        // The player's faction is passed so the target manager can pick the enemy actor targets.
        // The debug flag turns the blast off.
        if(!_debugManager.GetFlag(DebugFlagEnum.DisableSpawnDamage))
            _targetManager.DamageAllEnemyTargets(player.GetFaction(), TargetTypeEnum.Actor, new ActualDamage(DamageConstants.DamageToEnemiesOnContinue));

        // The blast may have destroyed the last enemies, so the stage-end check runs right after
        // it. The check is skipped when no victory manager exists.
        if(_victoryManager != null)
            _victoryManager.CheckStageEnded();
    }
    
    public string GetStageStartText()
    {
        // The result is missionText appended to an empty string. Stage types not listed below and
        // not squads yield an empty string.
        string startText = string.Empty;
        string missionText = string.Empty;

        switch (_gameState.currentStageType)
        {
            case StageTypeEnum.City:
                missionText = UIStrings.DestroyAllBuildings;
                break;
            case StageTypeEnum.Battleship:
            case StageTypeEnum.Supertank:
            case StageTypeEnum.KnightRobotPrototypeBoss:
            case StageTypeEnum.KnightRobotBoss:
                missionText = UIStrings.VanquishTheEnemy;
                break;
            case StageTypeEnum.ShieldGenerator:
                missionText = UIStrings.DestroyTheShieldGenerator;
                break;
            case StageTypeEnum.TruckConvoy:
                missionText = UIStrings.InterceptTheConvoy;
                break;
            default:
                if (_gameState.currentStageType.IsSquad())
                    missionText = UIStrings.VanquishTheEnemy;
                break;
        }

        startText += missionText;

        return startText;
    }

    public override void OnSceneEnded(bool failure = false)
    {
        // A failed final-boss scene falls through to the base flow like any other scene.
        if (_scene.isFinalBoss && !failure)
        {
            Managers.Save.SaveRunHistory(true);
            _gameFlowManager.ToCredits(false);
        }
        else
            base.OnSceneEnded(failure);
    }

    public override bool IsActionScene()
    {
        return true;
    }
}
