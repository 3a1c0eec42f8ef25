/*
 * Serves as a central event hub: each public On method raises the event of the same topic with its
 * arguments and does nothing when no one is subscribed. Publishers call these methods, while
 * listeners subscribe to the events, which only this class can invoke. The topics cover scene flow
 * and stage start, play-state changes, camera movement, player creation and removal, preferences
 * and display settings, objective progress and enemy destruction.
 */
using System;
using UnityEngine;

public class EventManager : BaseManager
{
    // Scenes.
    public event Action onSceneChange;
    public event Action onPreloadComplete;
    public event Action onStageStart;

    // State.
    public event Action<PlayStateEnum, PlayStateEnum> onPlayStateChange;

    // Camera.
    public event Action<Vector2, Vector2> onCameraMove;

    // Players.
    public event Action<PlayerState, SpawnCauseEnum> onCreatingPlayer;
    /// <summary>
    /// The player events come in pairs with different payloads. Creation passes the PlayerState
    /// first and the created BasePlayer after. Removal passes the BasePlayer first and only the
    /// slot index after.
    /// </summary>
    public event Action<BasePlayer, SpawnCauseEnum> onPlayerCreated;
    public event Action<BasePlayer, RemoveReasonEnum> onRemovingPlayer;
    public event Action<int, RemoveReasonEnum> onPlayerRemoved;

    // Preferences.
    public event Action<PreferenceEnum> onPreferenceChanged;
    public event Action<Vector2i> onResolutionChanged;
    public event Action<PlayerUIScaleEnum> onPlayerUIScaleChanged;

    // Progress.
    public event Action<float> onObjectiveProgress;
    public event Action<EnemyEntity> onEnemyDestroyed;



    protected override void Initialize()
    {
        base.Initialize();
    }

    public void OnSceneChange()
    {
        onSceneChange?.Invoke();
    }

    public void OnPreloadComplete()
    {
        onPreloadComplete?.Invoke();
    }

    public void OnStageStart()
    {
        onStageStart?.Invoke();
    }

    public void OnPlayStateChange(PlayStateEnum oldState, PlayStateEnum newState)
    {
        onPlayStateChange?.Invoke(oldState, newState);
    }

    public void OnCameraMove(Vector2 oldPosition, Vector2 newPosition)
    {
        onCameraMove?.Invoke(oldPosition, newPosition);
    }

    public void OnCreatingPlayer(PlayerState playerState, SpawnCauseEnum origin)
    {
        onCreatingPlayer?.Invoke(playerState, origin);
    }

    public void OnPlayerCreated(BasePlayer player, SpawnCauseEnum origin)
    {
        onPlayerCreated?.Invoke(player, origin);
    }

    public void OnRemovingPlayer(BasePlayer player, RemoveReasonEnum reason)
    {
        onRemovingPlayer?.Invoke(player, reason);
    }

    public void OnPlayerRemoved(int playerSlot, RemoveReasonEnum reason)
    {
        onPlayerRemoved?.Invoke(playerSlot, reason);
    }

    public void OnPreferenceChanged(PreferenceEnum pref)
    {
        onPreferenceChanged?.Invoke(pref);
    }

    public void OnResolutionChanged(Vector2i newResolution)
    {
        onResolutionChanged?.Invoke(newResolution);
    }

    public void OnPlayerUIScaleChanged(PlayerUIScaleEnum scale)
    {
        onPlayerUIScaleChanged?.Invoke(scale);
    }

    /// <summary>
    /// Forwards the objective's health ratio under the progress event.
    /// </summary>
    public void OnObjectiveProgress(float objectiveHealthRatio)
    {
        onObjectiveProgress?.Invoke(objectiveHealthRatio);
    }

    public void OnEnemyDestroyed(EnemyEntity enemy)
    {
        onEnemyDestroyed?.Invoke(enemy);
    }
}
