/*
 * Drives an enemy gun through a timed state machine each physics step: cooldown, idle, charging,
 * then a burst of shots fired by a coroutine, and back to cooldown. FixedUpdate reads the
 * emplacement's attack availability and either advances the cycle or cancels into the Disabled or
 * Offscreen state. For player-hostile factions, charging needs no player within the overlap radius
 * and, where configured, an attack token from the enemy manager. StopShooting hands that token
 * back, with a reduced cooldown factor when the attack was stopped before shooting. The charge
 * effect and the animator triggers follow state changes through SetState.
 */
using System.Collections;
using UnityEngine;

public class AIGun : BaseGun, IAttackTokenRequester
{
    private enum GunStateEnum
    {
        Disabled,
        Offscreen,
        Cooldown,
        Idle,
        Charging,
        Shooting
    }

    /// <summary>
    /// Starting value only; Initialize and OnEnable both reset the state through StartCooldown.
    /// </summary>
    private GunStateEnum _state = GunStateEnum.Cooldown;

    private const float PlayerOverlapRadius = 2f;
    /// <summary>
    /// Passed to ReturnAttackToken in place of 1 when an attack is cancelled before the gun reaches
    /// the Shooting state.
    /// </summary>
    private const float PreventedAttackTokenCooldownFactor = 0.2f;
    /// <summary>
    /// Minimum waits added on recovery; HandleReadyTransitions keeps whichever cooldown end is
    /// later.
    /// </summary>
    private const float RecoveryIntervalAfterDisabled = 1f;
    private const float RecoveryIntervalAfterOffScreen = 0.2f;

    public ChargeEffect chargeEffectPrefab;
    public AudioClip burstSound;
    public bool requiresAttackToken = true;
    public bool muteAttackWarning;

    public int angle = 90;
    public int burstShots = 1;
    public float burstShotInterval = 0.1f;
    public float chargeTime = 1;
    public float cooldown = 2;
    public float initialDelay = 2;
    public bool autoShoot = true;

    private PlayersManager _playersManager;
    private EnemyManager _enemyManager;
    private AudioManager _audioManager;

    private ChargeEffect _chargeEffect;
    private Animator _animator;

    private AttackToken _attackToken;
    private float _cooldownEnd;
    private float _chargeEnd;
    private Coroutine _shootCoroutine;
    /// <summary>
    /// Switches the wait in StartCooldown from initialDelay to cooldown once a burst has started.
    /// </summary>
    private bool _hasShot;
    /// <summary>
    /// Armed flag checked before charging and reset to autoShoot after every stop, so a gun with
    /// autoShoot off runs one cycle per StartShooting call.
    /// </summary>
    private bool _shootWhenReady;

    protected override void Preload(PoolManager pool, int instances = -1)
    {
        base.Preload(pool, instances);
        if (chargeEffectPrefab != null)
        {
            chargeEffectPrefab.EnsurePreloaded(pool, instances);
        }
    }

    protected override void Initialize()
    {
        base.Initialize();
        _playersManager = Managers.Players;
        _enemyManager = Managers.Enemy;
        _audioManager = Managers.Audio;
        _animator = this.GetComponent<Animator>(false);
        _hasShot = false;
        _shootWhenReady = autoShoot;
        StartCooldown();
    }

    private void FixedUpdate()
    {
        // The emplacement is asked directly, not this class's CanAttack override; the override
        // reports NotReady outside Idle and would push every cooling or charging gun into
        // Disabled.
        switch (_emplacement.CanAttack())
        {
            case CanAttackEnum.Enabled:
                HandleReadyTransitions();
                break;
            case CanAttackEnum.Disabled_Offscreen:
                // Repeated offscreen frames skip the cancel, and a gun already Disabled stays
                // Disabled rather than being reclassified as Offscreen.
                if (_state != GunStateEnum.Disabled && _state != GunStateEnum.Offscreen)
                {
                    StopShooting(GunStateEnum.Offscreen, true);
                }
                break;
            default:
                if (_state != GunStateEnum.Disabled)
                {
                    StopShooting(GunStateEnum.Disabled, true);
                }
                break;
        }
    }

    private void HandleReadyTransitions()
    {
        switch (_state)
        {
            case GunStateEnum.Disabled:
                SetState(GunStateEnum.Cooldown);
                // Keeps a later cooldown end already set: at t=4.5 with _cooldownEnd 5 the end
                // becomes max(5, 5.5) = 5.5, while with _cooldownEnd 7 it stays 7.
                _cooldownEnd = Mathf.Max(_cooldownEnd, Time.time + RecoveryIntervalAfterDisabled);
                break;
            case GunStateEnum.Offscreen:
                SetState(GunStateEnum.Cooldown);
                _cooldownEnd = Mathf.Max(_cooldownEnd, Time.time + RecoveryIntervalAfterOffScreen);
                break;
            case GunStateEnum.Cooldown:
                if (Time.time > _cooldownEnd)
                {
                    _state = GunStateEnum.Idle;
                }
                break;
            case GunStateEnum.Idle:
                if (CanStartCharging())
                {
                    StartCharging();
                }
                break;
            case GunStateEnum.Charging:
                // A player coming within PlayerOverlapRadius cancels the charge back to Idle, and
                // the token is returned at the reduced factor.
                if (_playersManager.OverlapsPlayer(transform.position, PlayerOverlapRadius))
                {
                    StopShooting(GunStateEnum.Idle, true);
                }
                else if (Time.time > _chargeEnd)
                {
                    // The coroutine sets Shooting before its first yield, so the next FixedUpdate
                    // no longer takes this branch and no second burst starts; Shooting has no case
                    // here, and only the coroutine or a stop leaves it.
                    _shootCoroutine = StartCoroutine(ShootCoroutine());
                }
                break;
        }
    }

    /// <summary>
    /// Non-hostile factions need only the armed flag. Hostile ones also need no player in range
    /// and, when requiresAttackToken is set and the emplacement names a token type other than None,
    /// a non-null token. That token is kept in _attackToken until StopShooting returns it.
    /// </summary>
    private bool CanStartCharging()
    {
        bool canShoot = _shootWhenReady;
        if (canShoot && _emplacement.GetFaction().IsPlayerHostile())
        {
            canShoot = !_playersManager.OverlapsPlayer(transform.position, PlayerOverlapRadius);
            if (canShoot && requiresAttackToken)
            {
                AttackTokenType tokenType = _emplacement.GetAttackTokenType();
                if (tokenType != AttackTokenType.None)
                {
                    _attackToken = _enemyManager.GetAttackToken(tokenType, this);
                    canShoot = _attackToken != null;
                }
            }
        }
        return canShoot; 
    }

    /// <summary>
    /// Stores the angle for the next burst and arms the gun; the burst itself starts later from
    /// FixedUpdate once the gun is idle and allowed to charge.
    /// </summary>
    public override void StartShooting(int angle, bool freeShot)
    {
        this.angle = angle;
        StartShooting();
    }

    public void StartShooting()
    {
        _shootWhenReady = true;
    }
    
    /// <summary>
    /// Narrows an Enabled base answer by gun state: only Idle stays Enabled, Offscreen gives
    /// Disabled_Offscreen and every other state gives Disabled_NotReady. A non-Enabled base answer
    /// passes through unchanged.
    /// </summary>
    public override CanAttackEnum CanAttack()
    {
        CanAttackEnum canAttack = base.CanAttack();
        if (canAttack == CanAttackEnum.Enabled)
        {
            switch (_state)
            {
                case GunStateEnum.Offscreen:
                    canAttack =  CanAttackEnum.Disabled_Offscreen;
                    break;
                case GunStateEnum.Idle:
                    canAttack = CanAttackEnum.Enabled;
                    break;
                default:
                    canAttack = CanAttackEnum.Disabled_NotReady;
                    break;
            }
        }
        return canAttack;
    }

    public bool IsShooting()
    {
        return _state.Equals(GunStateEnum.Charging) || _state.Equals(GunStateEnum.Shooting);
    }

    private void StartCharging()
    {
        SetState(GunStateEnum.Charging);

        // The charge effect and the warning sound are shown only for player-hostile guns, but the
        // charge timer below runs for every faction.
        if (_emplacement.GetFaction().IsPlayerHostile())
        {
            if (chargeEffectPrefab != null)
            {
                _chargeEffect = Managers.Pool.PopFromPool<ChargeEffect>(chargeEffectPrefab);
                _chargeEffect.Spawn(this, chargeTime);
            }
            if (!muteAttackWarning)
            {
                _audioManager.PlayAttackWarning(this);
            }
        }
        
        _chargeEnd = Time.time + chargeTime;
    }

    /// <summary>
    /// Each shot waits for the projectile's post-shoot delay if positive, then burstShotInterval.
    /// With 3 shots, a 0.1 s interval and no delays, shots fire at 0, 0.1 and 0.2 s and cooldown
    /// starts at 0.3 s. With burstShots 0 the gun still enters cooldown and counts as having shot.
    /// </summary>
    private IEnumerator ShootCoroutine()
    {
        _hasShot = true;
        if (burstSound != null)
        {
            _audioManager.Play(burstSound, gameObject);
        }
        SetState(GunStateEnum.Shooting);
        _emplacement.OnStartShooting();
        // One WaitForSeconds instance is reused for every interval in the burst.
        WaitForSeconds wait = new WaitForSeconds(burstShotInterval);
        for (int i = 0; i < burstShots; i++)
        {
            BaseProjectile projectile = Shoot(angle);
            if (projectile != null)
            {
                float delay = projectile.GetPostShootDelay();
                if (delay > 0)
                {
                    yield return new WaitForSeconds(delay);
                }
            }
            yield return wait;
        }
        StopShooting(GunStateEnum.Cooldown, false);
    }

    public override void StopShooting()
    {
        StopShooting(GunStateEnum.Idle, false);
    }

    /// <summary>
    /// A cancelled stop kills the running burst, and a cancel before the Shooting state returns the
    /// token at PreventedAttackTokenCooldownFactor instead of 1. An uncancelled stop calls
    /// StartCooldown after SetState, so the gun ends in Cooldown whatever state was passed; the
    /// public StopShooting therefore lands in Cooldown, not Idle.
    /// </summary>
    private void StopShooting(GunStateEnum state, bool cancelled)
    {
        float attackTokenCooldownFactor = 1;
        if (cancelled)
        {
            if (_shootCoroutine != null)
            {
                StopCoroutine(_shootCoroutine);
                _shootCoroutine = null;
            }
            if (_state != GunStateEnum.Shooting)
            {
                attackTokenCooldownFactor = PreventedAttackTokenCooldownFactor;
            }
        }
        SetState(state);
        if (!cancelled)
        {
            StartCooldown();
        }
        _shootWhenReady = autoShoot;
        _enemyManager.ReturnAttackToken(ref _attackToken, attackTokenCooldownFactor);
    }

    /// <summary>
    /// The wait is initialDelay until the first burst and cooldown afterwards: an initialDelay of 2
    /// at t=10 gives an end of 12.
    /// </summary>
    private void StartCooldown()
    {
        SetState(GunStateEnum.Cooldown);
        _cooldownEnd = Time.time + (_hasShot ? cooldown : initialDelay);
    }

    /// <summary>
    /// Repeated states are ignored. Any state other than Charging removes a live charge effect, but
    /// only while the object is active in the hierarchy. Idle and Offscreen set no animator
    /// trigger.
    /// </summary>
    private void SetState(GunStateEnum state)
    {
        if (!state.Equals(_state))
        {
            _state = state;
            if (_state != GunStateEnum.Charging && _chargeEffect != null && gameObject.activeInHierarchy)
            {
                _chargeEffect.Remove(RemoveReasonEnum.TimeOut);
                _chargeEffect = null;
            }
            if (_animator)
            {
                switch (state)
                {
                    case GunStateEnum.Charging:
                        _animator.SetTrigger(AnimatorConstants.Charge);
                        break;
                    case GunStateEnum.Shooting:
                        _animator.SetTrigger(AnimatorConstants.Shoot);
                        break;
                    case GunStateEnum.Disabled:
                    case GunStateEnum.Cooldown:
                        _animator.SetTrigger(AnimatorConstants.Cooldown);
                        break;
                }
            }
        }
    }

    private void OnEnable()
    {
        StartCooldown();
    }

    private void OnDisable()
    {
        // Skipped while the scene closes; otherwise any charge or burst is cancelled and the token
        // is returned.
        if (!GameFlowManager.IsSceneClosing())
        {
            StopShooting(GunStateEnum.Disabled, true);
        }
    }
}
