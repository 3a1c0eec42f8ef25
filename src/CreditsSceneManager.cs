/*
 * Plays the credits music, then rolls the ending credits unless a debug flag skips them. It shows
 * the final stats unless the credits were opened from the codex, and finally resets the game.
 * These steps run in order inside one coroutine started after preload.
 */
using System.Collections;
using UnityEngine;

public class CreditsSceneManager : BaseSceneManager
{
    public AudioClip music;

    public GameCredits creditsPrefab;
    public FinalStatsDisplay finalStatsPrefab;

    protected override void Initialize()
    {
        base.Initialize();

        _canvasManager.ShowUI();
    }

    protected override void OnPreloadComplete()
    {
        // The base handler starts the stage and sets Playing, so Update stops raising preload
        // events.
        base.OnPreloadComplete();

        Managers.Music.PlayMusic(MusicType.Credits, true);

        StartCoroutine(CreditsCoroutine());
    }

    private IEnumerator CreditsCoroutine()
    {
        if (!Managers.Debug.GetFlag(DebugFlagEnum.SkipCredits))
        {
            var credits = Managers.Canvas.CreateUI<GameCredits>(UILayerEnum.EndingCredits, creditsPrefab);

            yield return credits.RollCreditsCoroutine();

            credits.Remove(RemoveReasonEnum.TimeOut);
        }

        if (Managers.GameState.currentStageType != StageTypeEnum.CreditsFromCodex)
        {
            var statsDisplay = Managers.Canvas.CreateUI<FinalStatsDisplay>(UILayerEnum.EndingCredits, finalStatsPrefab);

            yield return statsDisplay.ShowStatsCoroutine();
        }

        Managers.GameFlow.ResetGame(true);
    }
}
