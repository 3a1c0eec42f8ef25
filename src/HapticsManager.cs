/*
 * Turns gameplay and menu events into controller vibration. Damage values and raw strengths become
 * an intensity, and then a duration, through the static converters. Positional events are spread
 * over every present player with distance falloff and a left-right balance. Menu events target
 * either one input or every recently active input. All paths end in VibrateInput, which scales by
 * the per-input vibration preference before calling the input's Vibrate, and they rely on the
 * manager references that Initialize caches.
 */
using System;
using UnityEngine;

/// <summary>
/// This Manager deals with all the Haptics along with the Menu 
/// callbacks to call the input manager haptics.
/// </summary>
public class HapticsManager : BaseManager
{
    // Variables
    private static readonly FloatConverter PlayerReceivedDamageToHapticsConverter = new FloatConverter(0.05f, 0, 0.1f);
    private static readonly FloatConverter PlayerDealtDamageToHapticsConverter = new FloatConverter(0.05f, 0, 0.1f);
    /// <summary>
    /// Shared by every event without a fixed duration: it maps the intensity already computed, not
    /// the raw damage or strength, to a duration.
    /// </summary>
    private static readonly FloatConverter IntensityToDurationConverter = new FloatConverter(0.2f, 0, 0.1f, 1);
    /// <summary>
    /// Squared distance at which a point event vibrates at its given intensity; VibratePoint
    /// divides this by the player's squared distance.
    /// </summary>
    private const float BaseSquareDistance = 100;
    /// <summary>
    /// Seconds after an input's last use during which IsActive counts it as active without asking
    /// the player state.
    /// </summary>
    private const float LastInputActivePeriod = 0.5f;
    private const float BalanceLRMaxDistance = 10;
    public float menuMoveIntensity = 0.1f;
    public float menuMoveDuration = 0.05f;
    public float weakMenuCommandIntensity = 0.2f;
    public float weakMenuCommandDuration = 0.1f;
    public float strongMenuCommandIntensity = 0.5f;
    public float strongMenuCommandDuration = 0.2f;
    public float buildingCrumbleHaptics = 0.5f;
    public float buildingCrumbleDuration = 0.1f;

    private GameState _gameState;
    private PlayersManager _playersManager;
    private PlayerInputManager _inputManager;
    private AudioManager _audioManager;

    protected override void Initialize()
    {
        base.Initialize();

        this._gameState = Managers.GameState;
        this._inputManager = Managers.Input;
        this._audioManager = Managers.Audio;
        // Fetched with logging off, so a scene without a PlayersManager gets null here and no
        // error message is logged.
        this._playersManager = Managers.GetManager<PlayersManager>(false);
    }

    public void DemoVibration(InputMethodEnum inputMethod)
    {
        float intensity = 0.5f, duration = 0.5f;
        // Any running vibration on this input is stopped first, so the fixed 0.5 by 0.5 sample
        // starts fresh; it is still scaled by the preference in VibrateInput.
        this._inputManager.GetInput(inputMethod).StopVibration();
        VibrateInput(inputMethod, intensity, duration);
    }

    public void OnPlayerHurt(InputMethodEnum inputMethod, int damage)
    {
        float intensity = PlayerReceivedDamageToHapticsConverter.Convert(damage);
        float duration = IntensityToDurationConverter.Convert(intensity);
        VibrateInput(inputMethod, intensity, duration);
    }

    public void OnPlayerDealtDamage(InputMethodEnum inputMethod, int damage)
    {
        float intensity = PlayerDealtDamageToHapticsConverter.Convert(damage);
        float duration = IntensityToDurationConverter.Convert(intensity);
        VibrateInput(inputMethod, intensity, duration);
    }

    public void OnPlayerProjectile(InputMethodEnum inputMethod, float intensity)
    {
        float duration = IntensityToDurationConverter.Convert(intensity);
        VibrateInput(inputMethod, intensity, duration);
    }

    public void OnExplosion(float strength, Vector2 position)
    {
        float intensity = strength;
        float duration = IntensityToDurationConverter.Convert(intensity);
        VibratePoint(position, intensity, duration, 0);
    }

    public void OnBuildingCrumbling(Vector2 position)
    {
        float intensity = this.buildingCrumbleHaptics;
        float duration = this.buildingCrumbleDuration;
        VibratePoint(position, intensity, duration, 0);
    }

    private void VibratePoint(Vector2 position, float intensity, float duration, int motorIndex = 0)
    {
        // Walks every slot up to GameConstants.MaxPlayers and skips empty ones, so each present
        // player feels the same event scaled by their own distance.
        for (int playerSlot = 0; playerSlot < GameConstants.MaxPlayers; ++playerSlot)
        {
            BasePlayer player = this._playersManager.GetPlayer(playerSlot, false);
            if (player != null)
            {
                // Compute distance
                Vector2 diff = position - player.GetPosition();
                float balanceX = diff.x;

                // Compute balance LR
                balanceX = balanceX.Cap(-BalanceLRMaxDistance, BalanceLRMaxDistance);
                // Maps the capped offset from -10..10 onto 0..1: a point 4 units right of the
                // player gives 4 / 20 + 0.5 = 0.7, and one 15 units left caps at -10 and gives 0.
                balanceX /= (2 * BalanceLRMaxDistance);
                balanceX += 0.5f;

                // Inverse-square rule: The closer the player is to the point source, greater the impact
                float inverseDist = BaseSquareDistance / diff.sqrMagnitude;
                // With BaseSquareDistance 100, a player 10 units away gets the base intensity, one
                // 5 units away four times it, and one 20 units away a quarter; the balance goes
                // along as balanceLR.
                VibrateInput(player.GetInputMethod(), intensity * inverseDist, duration, balanceX);
            }
        }
    }

    public void OnMenuMove(int playerSlot)
    {
        // A slot with no player state resolves to Undefined, which makes the menu feedback vibrate
        // every active input instead.
        OnMenuMove(GetInputMethod(playerSlot));
    }

    // May receive InputMethodEnum.Undefined
    public void OnMenuMove(InputMethodEnum inputMethod = InputMethodEnum.Undefined)
    {
        this._audioManager.PlayMenuMoveSound();
        this.VibrateMenu(this.menuMoveIntensity, this.menuMoveDuration, inputMethod);
    }

    public void OnMenuCommand(CommandResultEnum commandResult, int playerSlot)
    {
        OnMenuCommand(commandResult, GetInputMethod(playerSlot));
    }

    // May receive InputMethodEnum.Undefined
    public void OnMenuCommand(CommandResultEnum commandResult, InputMethodEnum inputMethod = InputMethodEnum.Undefined)
    {
        this._audioManager.PlayMenuSound(commandResult);

        // A None result only plays its sound and never vibrates.
        if (commandResult != CommandResultEnum.None)
        {
            // Ok and Next get the strong pulse; every other non-None result gets the weak one.
            if (commandResult == CommandResultEnum.Ok || commandResult == CommandResultEnum.Next)
            {
                VibrateMenu(this.strongMenuCommandIntensity, this.strongMenuCommandDuration, inputMethod);
            }
            else
            {
                VibrateMenu(this.weakMenuCommandIntensity, this.weakMenuCommandDuration, inputMethod);
            }
        }
    }

    private InputMethodEnum GetInputMethod(int playerSlot)
    {
        var playerState = _gameState.GetPlayerState(playerSlot);
        return playerState != null ? playerState.inputMethod : InputMethodEnum.Undefined;
    }

    private void VibrateMenu(float intensity, float duration, InputMethodEnum method = InputMethodEnum.Undefined)
    {
        // Undefined means no specific input is given, so the pulse goes to every input that
        // IsActive accepts.
        if (method == InputMethodEnum.Undefined)
        {
            VibrateAllPlayers(intensity, duration);
        }
        else
        {
            VibrateInput(method, intensity, duration);
        }
    }

    private void VibrateAllPlayers(float intensity, float duration)
    {
        // Enum.GetValues lists every declared input method; Undefined is skipped because it names
        // no particular input.
        foreach (InputMethodEnum inputMethod in Enum.GetValues(typeof(InputMethodEnum)))
        {
            if (inputMethod != InputMethodEnum.Undefined && IsActive(inputMethod, true))
            {
                VibrateInput(inputMethod, intensity, duration);
            }
        }
    }

    private bool IsActive(InputMethodEnum method, bool includePlayerSelect)
    {
        // An input counts as active if it was used within LastInputActivePeriod: last input at
        // 10.2 with Time.time 10.6 passes. Otherwise the player state bound to this method
        // decides, with includePlayerSelect passed through.
        var active = _inputManager.GetInput(method).GetLastInputTime() + LastInputActivePeriod > Time.time;
        if (!active)
        {
            var playerState = _gameState.GetPlayerStateByInputMethod(method);
            active = playerState != null && playerState.IsActive(includePlayerSelect);
        }
        return active;
    }

    private void VibrateInput(InputMethodEnum method, float intensity, float duration, float balanceLR = 0.5f)
    {
        var vibrationMultiplier = Managers.Preferences.GetVibration(method);
        // Mathf.Lerp clamps its factor to 0..1. A preference of 0 zeroes the intensity, so the
        // check below sends nothing; 0.5 leaves intensity and duration unchanged; 1 doubles the
        // intensity and makes the duration 1.5 times longer.
        intensity *= Mathf.Lerp(0, 2, vibrationMultiplier);
        duration *= Mathf.Lerp(0.5f, 1.5f, vibrationMultiplier);
        if (intensity > 0)
        {
            _inputManager.GetInput(method).Vibrate(intensity, duration, balanceLR);
        }
    }

}
