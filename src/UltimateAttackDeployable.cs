using UnityEngine;

/// <summary>
/// Convenience object for spawning transient controllable objects.
/// </summary>
public class UltimateAttackDeployable : PoolObject, IDamageSource
{
    public bool childToPlayer;
    public bool removeAfterRetract = true;
    public AudioClip[] sounds;

    private AudioManager _audioManager;
    private PlayerPaletteSprite[] _playerSprites;
    private PlayerForm _form;
    private Animator _animator;

    /// <summary>
    /// Grabs references to components and fetches general info.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        _audioManager = Managers.Audio;
        _animator = GetComponent<Animator>();
        _playerSprites = GetComponentsInChildren<PlayerPaletteSprite>();
    }

    /// <summary>
    /// Sets the sprite accoridngly to the player state.
    /// </summary>
    public void SetPlayer(PlayerEntity entity, PlayerForm form)
    {
        _form = form;
        PlayerState state = entity.GetPlayerState();
        for (int i = 0; i < _playerSprites.Length; i++)
        {
            _playerSprites[i].SetPalettes(state);
        }
    }

    /// <summary>
    /// Begins the sett deploy.
    /// </summary>
    public void Deploy()
    {
        // Deployment runs on unscaled time so it plays while time is slowed or stopped. The attack
        // switches back to normal time.
        _animator.updateMode = AnimatorUpdateMode.UnscaledTime;
        _animator.SetTrigger(AnimatorConstants.UltimateDeploy);
    }

    /// <summary>
    /// Animator event for the sett attack.
    /// </summary>
    public void Attack()
    {
        _animator.updateMode = AnimatorUpdateMode.Normal;
        _animator.SetTrigger(AnimatorConstants.UltimateAttack);
    }

    /// <summary>
    /// Begins the sett retract.
    /// </summary>
    public void Retract()
    {
        _animator.SetTrigger(AnimatorConstants.UltimateRetract);
    }

    /// <summary>
    /// Animator event to remove the deployable.
    /// </summary>
    public void RetractEnded()
    {
        if (removeAfterRetract)
        {
            // If removal is turned off, the object stays after retracting and is left for the
            // caller to manage.
            Remove(RemoveReasonEnum.TimeOut);
        }
    }

    /// <summary>
    /// Returns the damage source's faction.
    /// </summary>
    public FactionEnum GetFaction()
    {
        // Faction, damage adjustment and the elite check are delegated to the form set in
        // SetPlayer, so SetPlayer must be called before any damage is dealt.
        return _form.GetEntity().GetFaction();
    }

    /// <summary>
    /// Adjusts an outgoing damage object.
    /// </summary>
    public void AdjustOutgoingDamage(ActualDamage damage, IDamageable target)
    {
        _form.AdjustOutgoingDamage(damage, target);
    }

    /// <summary>
    /// Called when damage is dealt.
    /// </summary>
    public void OnOutgoingDamage(DamageResult result, IDamageable target)
    {
        _form.OnOutgoingDamage(result, target);
    }

    /// <summary>
    /// Plays a sound.
    /// </summary>
    public void PlaySound(int soundIndex)
    {
        // An index past the end of the array logs an error instead of throwing. Negative indices
        // are not checked.
        if (soundIndex < sounds.Length)
        {
            _audioManager.Play(sounds[soundIndex], gameObject, false);
        }
        else
        {
            Log.Err(name + " requested to play sound " + soundIndex + " but it only has " + sounds.Length + " sounds.");
        }
    }

    /// <summary>
    /// Returns the object's source.
    /// </summary>
    public IDamageSource GetParentDamageSource(bool traverseSubEntities = false)
    {
        return _form.GetEntity();
    }

    /// <summary>
    /// Returns true if the source is an elite enemy.
    /// </summary>
    public bool IsElite()
    {
        return _form.IsElite();
    }
}
