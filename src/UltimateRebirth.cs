/*
 * A pooled helper that runs a rebirth after the mecha is given up. StartRebirth records the form
 * index, health and ammo, ejects the pilot, and moves to the pilot. The coroutine spawns ash
 * pursuers, waits inertTime, aims them at the pilot, waits homingTime, then clears them. If the
 * pilot is still alive, it remounts the mecha with the saved health plus a heal, the saved ammo, a
 * sound, an animation and invulnerability, then removes itself. During the rebirth, a scene change
 * writes the saved mecha health and ammo back into the pilot's state.
 */
using System.Collections;
using UnityEngine;

public class UltimateRebirth : PoolObject
{
    public SimplePursuer ashPrefab;
    public AnimationClip rebirthAnimation;
    public AudioClip rebirthSound;
    [Tooltip("How much time the ash spends inert, before starting to home on to the pilot.")]
    public float inertTime = 2f;
    [Tooltip("How much time the ash spends homing, before reforming the new Phoenix.")]
    public float homingTime = 4f;
    public Vector2 rebirthOffset;
    [Range(0f, 1f)]
    public float healthRatioHealed = .3f;
    
    PlayersManager _playersManager;
    PursuerGenerator[] _ashGenerators;
    PlayerEntity _pilot;

    int _formIndex;
    int _calsatiaHealth;
    int[] _calsatiaAmmo;

    protected override void Preload(PoolManager pool, int instances = -1)
    {
        base.Preload(pool, instances);
        ashPrefab.EnsurePreloaded(pool, GameConstants.VeryLargePreloadAmount);
    }

    protected override void Initialize()
    {
        base.Initialize();
        _playersManager = Managers.Players;
        _ashGenerators = GetComponentsInChildren<PursuerGenerator>();
    }

    public void StartRebirth(PlayerEntity entity)
    {
        PlayerForm form = (PlayerForm)entity.GetActiveForm();
        _formIndex = form.GetFormIndex();

        _calsatiaHealth = entity.GetPlayerState().health;
        _calsatiaAmmo = new int[entity.GetAmmoTypes()];
        // The array is sized from GetAmmoTypes and filled in by GetAmmo; it is restored on remount
        // or on a scene change.
        entity.GetAmmo(_calsatiaAmmo);
        _pilot = _playersManager.EjectPilot(entity, SpawnCauseEnum.Player_UltimateEjectPilot);
        SetPosition(_pilot.GetPosition());

        StartCoroutine(RebirthCoroutine());
    }

    IEnumerator RebirthCoroutine()
    {
        // Subscribed only for the length of the coroutine and unsubscribed at its end.
        Managers.Event.onSceneChange += OnSceneChange;

        for (int i = 0; i < _ashGenerators.Length; i++)
        {
            _ashGenerators[i].GeneratePursuers();
        }
        yield return new WaitForSeconds(inertTime);

        for (int i = 0; i < _ashGenerators.Length; i++)
        {
            _ashGenerators[i].SetTarget(_pilot);
        }
        yield return new WaitForSeconds(homingTime);

        for (int i = 0; i < _ashGenerators.Length; i++)
        {
            _ashGenerators[i].ClearPursuers();
        }

        // If the pilot is dead or inactive, there is no remount, but the object is still removed.
        if (IsPilotAlive())
        {
            PlayerEntity calsatia = _playersManager.RideMechaAction(_pilot.GetPlayerState(), _pilot.GetCenter() + rebirthOffset, _formIndex);
            // Saved health is restored first, so the heal adds to the health the mecha had when
            // the pilot was ejected.
            calsatia.SetHealth(_calsatiaHealth);
            // The cast truncates: 0.3 times a max of 255 is 76.5, which becomes 76 before the
            // step.
            int healedHealth = (int)(healthRatioHealed * calsatia.GetMaxHealth());
            healedHealth = healedHealth.CeilToStep(10);
            calsatia.RestoreHealth(healedHealth);
            if (calsatia.UsesAmmo())
            {
                calsatia.SetAmmo(_calsatiaAmmo);
            }
            Managers.Audio.Play(rebirthSound, calsatia.gameObject, false);
            float invultime = calsatia.GetActiveForm().PlayAnimation(ActionCategory.Ultimate, rebirthAnimation);
            // The unblinking invulnerability lasts as long as the rebirth animation returned by
            // PlayAnimation.
            calsatia.StartInvulnerability(invultime, TimeConstants.PostUltimateInvulTimes.blinking);
            // Clearing the pilot makes OnSceneChange do nothing from here on.
            _pilot = null;
        }

        Remove(RemoveReasonEnum.TimeOut);
        Managers.Event.onSceneChange -= OnSceneChange;
    }

    bool IsPilotAlive()
    {
        return ObjectUtils.IsActive(_pilot) && _pilot.GetHealth() > 0;
    }

    void OnSceneChange()
    {
        if (_pilot != null)
        {
            PlayerState playerState = _pilot.GetPlayerState();
            // Marks the state as no longer a pilot and gives it back the mecha's saved health and
            // ammo.
            playerState.isPilot = false;
            playerState.health = _calsatiaHealth;
            playerState.ammo = _calsatiaAmmo;
        }
    }
}
