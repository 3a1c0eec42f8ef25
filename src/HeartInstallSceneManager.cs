/*
 * Gives each arriving player an extra heart, one at a time, and then ends the stage. Player
 * creations with listed spawn causes queue the player slot. A single coroutine drains the queue,
 * running the install UI for each slot in turn. Once the queue is empty it waits briefly, unless
 * the UI was skipped, and then ends the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeartInstallSceneManager : StageSceneManager
{
    private const float EndStageDelay = 1.5f;

    public HeartInstallUI heartInstallUIPrefab;

    private HeartInstallUI _heartInstallUI;

    private Queue<int> _playersAwaitingGift = new Queue<int>();
    private Coroutine _giftCoroutine;

    protected override void Start()
    {
        base.Start();
        _heartInstallUI = _canvasManager.CreateUI<HeartInstallUI>(UILayerEnum.FreeModuleUI, heartInstallUIPrefab);
    }

    public override void OnPlayerCreated(BasePlayer player, SpawnCauseEnum origin)
    {
        base.OnPlayerCreated(player, origin);

        // Only these spawn causes queue an install. Any other cause, such as pressing start, gets
        // only the base handling.
        switch (origin)
        {
            case SpawnCauseEnum.Player_PreExisting:
            case SpawnCauseEnum.Player_DebugPreinitialized:
            case SpawnCauseEnum.Player_CalsatiaSelected:
            case SpawnCauseEnum.Player_Respawn:
            case SpawnCauseEnum.Player_Resurrection:
            case SpawnCauseEnum.Player_RideCalsatia:
                int slot = player.GetState().playerSlot;
                StartHeartInstallSequence(slot);
                break;
        }
    }

    private void StartHeartInstallSequence(int playerSlot)
    {
        _playersAwaitingGift.Enqueue(playerSlot);

        // A running coroutine picks up slots enqueued while it works, so only the first arrival
        // starts one. For example, slots 0 and then 1 arriving together are handled in that order
        // by the same loop.
        if (_giftCoroutine == null)
            _giftCoroutine = StartCoroutine(InstallHeartCoroutine());
    }

    private IEnumerator InstallHeartCoroutine()
    {
        // Wait for other stuff to settle down
        yield return new WaitForEndOfFrame();

        while (_playersAwaitingGift.Count > 0)
        {
            int playerSlot = _playersAwaitingGift.Dequeue();

            yield return HeartInstallCoroutine(playerSlot);
        }

        if (!_heartInstallUI.HasSkipped())
            yield return new WaitForSeconds(EndStageDelay);

        // Cleared before the scene ends, so a later arrival starts a fresh coroutine.
        _giftCoroutine = null;

        OnSceneEnded();
    }

    private IEnumerator HeartInstallCoroutine(int playerSlot)
    {
        _heartInstallUI.SetPlayerSlot(playerSlot);
        yield return _heartInstallUI.HeartInstallCoroutine();
    }

    public override StageCategoryEnum GetStageCategory()
    {
        return StageCategoryEnum.ExtraHeart;
    }

    protected override void SetMusic()
    {
        // Don't play any music for this stage.
    }
}
