/*
 * Represents a player on the overworld map. It turns stage-entry buttons or stick directions into
 * either a stage-entry check or a one-tile move; the move costs the cheapest allowed connection
 * and is handed to the players manager as a group move with this player as leader. Spawning either
 * places the sprite at the map position or hides it and sends a delivery capsule. Damage makes the
 * sprite blink or starts a death sequence that explodes, hides the renderer, and then ejects the
 * pilot or reports the player dead. Managers and sibling components are cached in Initialize, and
 * the other methods rely on those fields.
 */
using UnityEngine;
using System.Collections;

public class MapPlayer : BasePlayer, IBounded, IComponent, IDamageable, IAttachable, IVisible {
    /// <summary>
    /// Cost charged for a Water connection when underwater movement is active; it replaces the
    /// navigation table's cost for that case.
    /// </summary>
    private const int MinimumMovementCost = 1;

    [Header("Player Type")]
    [Tooltip("Is this player a pilot, or a Calsatia?")]
    public bool isPilot;
    [Tooltip("Type of this player if it's a Calsatia, or 'Undefined' if it's a pilot.")]
    public CalsatiaType calsatiaType;
    [Tooltip("Type of this player if it's a pilot, or 'Undefined' if it's a Calsatia.")]
    public PilotType pilotType;

    [Header("Damage and Death")]
    [Tooltip("Sound this player makes when damaged.")]
    public AudioClip hurtSound;
    [Tooltip("Sound this player makes when destroyed.")]
    public AudioClip deathSound;
    [Tooltip("Explosion spawned upon player death.")]
    public Explosion explosionPrefab;
    [Tooltip("Time elapsed between the explosion being spawned and the player being actually removed.")]
    public float timeBetweenExplosionAndRemoval;

    [Header("Navigation")]
    [Tooltip("Navigation capabilities and costs of this player.")]
    [ArrayElementTitle("type")]
    public MapNavCost[] navigation;
    
    private MapState _mapState;
    private Vector2i _mapPosition;

    private MapNavInfo _navInfo;
    private MapSceneManager _mapSceneManager;
    private MapPlayersManager _mapPlayersManager;
    private AudioManager _audioManager;
    private HintsManager _hintsManager;
    private PoolManager _pool;
    private EffectsManager _effectsManager;
    private MapPlayerModuleHandler _moduleHandler;

    private MapActorSprite _mapSprite;
    private PlayerPaletteSprite _playerSprite;

    /// <summary>
    /// Any of these buttons in the input queue counts as a request to enter the stage rather than
    /// to move.
    /// </summary>
    private static readonly InputActionEnum[] StageEntryButtons = {
        InputActionEnum.Accept,
        InputActionEnum.Jump,
        InputActionEnum.Melee,
        InputActionEnum.Ranged,
        InputActionEnum.Shapeshift
    };
    
    private bool _busy = false; // player is busy, awaiting for animations/sounds to end
    /// <summary>
    /// Set in Spawn when the module chain lifts a base of 0 for UnderwaterMovement above 0; with no
    /// such module it stays false.
    /// </summary>
    private bool _waterMovement = false;

    /// <summary>
    /// Kept so that a new hit stops the running blink before starting another, instead of
    /// overlapping two blinks.
    /// </summary>
    private Coroutine _blinkCoroutine;
    /// <summary>
    /// Created only for pilots in SpawnImmediate and removed in DeathCoroutine, so it can be null
    /// at any other time.
    /// </summary>
    private Hint _pilotHint;

    /// <summary>
    /// Also builds the navigation table and enqueues this player with the map players manager.
    /// </summary>
    protected override void Initialize() {
        base.Initialize();
        
        _mapState = Managers.MapState;
        _pool = Managers.Pool;
        _audioManager = Managers.Audio;
        _effectsManager = Managers.Effects;
        _mapSceneManager = Managers.MapScene;
        _mapPlayersManager = Managers.Players as MapPlayersManager;
        _hintsManager = Managers.Hints;

        _mapSprite = GetComponent<MapActorSprite>();
        _playerSprite = GetComponent<PlayerPaletteSprite>();
        _moduleHandler = GetComponent<MapPlayerModuleHandler>();

        _navInfo = new MapNavInfo(navigation);
        _mapPlayersManager.EnqueuePlayer(this);
        
        _mapSprite.SetVisibility(MapVisibilityEnum.Visible);
    }

    protected override void Start() {
        base.Start();
        
        // Null unless SpawnImmediate already ran for a pilot.
        if (_pilotHint != null) {
            _pilotHint.Update();
        }
    }

    /// <summary>
    /// The slot is set first because both spawn paths read the player state for it; underwater
    /// movement is decided here from the modules before any movement happens.
    /// </summary>
    public override void Spawn(int playerSlot, SpawnCauseEnum source, int activeFormIndex = 0) {
        SetPlayerSlot(playerSlot);
        _waterMovement = _moduleHandler.AdjustValue(ModulableValueType.UnderwaterMovement, 0) > 0;
        
        if (ShouldDeliverViaCapsule(source)) {
            SpawnViaCapsule();
        } else {
            SpawnImmediate();
        }
    }

    private void SpawnViaCapsule() {
        // Cleared before the capsule is created, so the state no longer requests capsule delivery.
        _playerState.deliverViaCapsule = false;
        
        // Stays busy until something calls SetBusy(false), as SpawnImmediate does.
        SetBusy(true);

        MapDeliveryCapsule deliveryCapsule = (MapDeliveryCapsule) _playersManager.SpawnCapsule();
        deliveryCapsule.SetPosition(transform.position);
        deliveryCapsule.SetPlayerSlot(GetState().playerSlot);
        
        // The capsule's depth follows the map row, the same key UpdateZ uses for the player
        // sprite.
        deliveryCapsule.UpdateZ(_mapPosition.y);

        _playerSprite.SetGameObjectActive(false);
    }

    private void SpawnImmediate() {
        SetBusy(false);
        // Snaps to the scene position of the current cell, so _mapPosition must already be set.
        transform.position = MapUtils.MapToScenePosition(_mapPosition);
        _playerSprite.SetGameObjectActive(true);
        _playerSprite.SetPalettes(GetState());

        if (isPilot) {
            _pilotHint = _hintsManager.CreatePlayerNumberHint(_playerState.playerSlot, this);
        }

        // Fog of war is refreshed only after the player is placed and visible.
        _mapSceneManager.UpdateFogOfWar();
    }
    
    /// <summary>
    /// Returns true when the stage-entry check passes or a move starts. A queued entry button wins
    /// over the stick in the same call.
    /// </summary>
    public bool ProcessMovement() {
        var result = false;
        
        var enterStageInput = _input.DequeueAny(true, StageEntryButtons) != null;

        if (enterStageInput) {
            result = _mapSceneManager.CheckStageEntry();
        } else {
            // When the axes give no defined map direction, for example with no input, nothing
            // happens and the result stays false.
            var mapDirection = DirectionUtils.VectorToMapDirection(_input.GetAxes());
            if (mapDirection != MapDirection.NotDefined) {
                result = TryMove(mapDirection);
            }
        }

        return result;
    }

    /// <summary>
    /// The target tile must pass the map state's check and be joined by a connection this player's
    /// navigation allows. The result is true once the group-move coroutine has started, not when it
    /// finishes.
    /// </summary>
    private bool TryMove(MapDirection direction) {
        bool moved = false;
        Vector2i unaryVector = DirectionUtils.EnumToUnaryVector(direction);
        Vector2i targetPosition = _mapPosition + unaryVector;
        if (_mapState.CanPlayerMoveTo(targetPosition)) {
            // moving to next tile
            MapTileConnection cheapestConnection = _mapSceneManager.GetCheapestConnection(_mapPosition, targetPosition, _navInfo);
            // Null means no connection that this player can use, so nothing moves and false is
            // returned.
            if (cheapestConnection != null) {
                _mapPlayersManager.SetLeader(this);
                StartCoroutine(_mapPlayersManager.MovePlayersCoroutine(targetPosition, GetMovementCost(cheapestConnection), MapMovementCauseEnum.PlayerMovement));
                moved = true;
            }
        }

        return moved;
    }
    
    /// <summary>
    /// Example: with underwater movement, a Water connection costs 1 whatever the table says; any
    /// other type, or Water without the ability, uses the table cost.
    /// </summary>
    public int GetMovementCost(MapTileConnection connection) {
        if (_waterMovement && connection.connectionType == MapNavEnum.Water) {
            return MinimumMovementCost;
        } 
        return _navInfo.GetCost(connection.connectionType);
    }

    public void SetMapPosition(Vector2i position, bool updateSprite = true){
        _mapPosition = position;
        if (updateSprite) {
            SetPosition(MapUtils.MapToScenePosition(_mapPosition));
        }
    }

    public Vector2i GetMapPosition(){
        return _mapPosition;
    }

    public bool IsBusy(){
        return _busy;
    }

    /// <summary>
    /// Every change also refreshes the stage-enter prompt.
    /// </summary>
    public void SetBusy(bool busy) {
        _busy = busy;
        _mapSceneManager.UpdateStageEnterPrompt();
    }
    
    /// <summary>
    /// Depth is keyed on the map row y.
    /// </summary>
    public void UpdateZ(){
        _mapSprite.UpdateZ(_mapPosition.y);
    }
    
    public override void InstantKill() {
        DamageUtils.InstantKill(this);
    }
    
    public MapActorSprite GetMapSprite() {
        return _mapSprite;
    }

    public override bool IsPilot() {
        return isPilot;
    }

    public override CalsatiaType GetPrefabCalsatiaType() {
        return calsatiaType;
    }

    public override PilotType GetPilotType() {
        return pilotType;
    }
    
    public Bounds GetBounds() {
        return _renderer.bounds;
    }
    
    public override bool IsTrackable() {
        return true;
    }

    protected override PlayerUIType GetUiType() {
        return PlayerUIType.HealthOnly;
    }

    public TargetTypeEnum GetTargetType() {
        return TargetTypeEnum.Actor;
    }
    
    public void AdjustIncomingDamage(ActualDamage damage, IDamageSource source, bool directly) { }

    public bool IsObjective() {
        return false;
    }

    public bool IsInvulnerable() {
        return false;
    }

    /// <summary>
    /// Damaged plays the hurt sound and restarts a 1.5 second blink. Destroyed starts the death
    /// sequence. Any other effect only pops the damage number, and only when popNumbers is true.
    /// </summary>
    public void OnIncomingDamage(DamageResult result, IDamageSource source, bool react = true, bool popNumbers = true){
        if (popNumbers) {
            _effectsManager.PopDamageNumber(result.effectiveDamageAmount, transform.position, Colors.LightRed);
        }
        switch (result.effect) {
            case DamageEffectEnum.Damaged:
                _audioManager.Play(hurtSound, gameObject);
                if (_blinkCoroutine != null) {
                    StopCoroutine(_blinkCoroutine);
                }
                _blinkCoroutine = StartCoroutine(SpriteUtils.BlinkCoroutine(this, 1.5f));
                break;
            
            case DamageEffectEnum.Destroyed:
                StartCoroutine(DeathCoroutine());
                break;
        }
    }

    private IEnumerator DeathCoroutine() {
        // Marked busy and refreshed straight away so the entry prompt reflects the dying player
        // before the removal delay passes.
        SetBusy(true);

        // The pool may return null; then no explosion or death sound plays, but the delay and
        // removal still run.
        var explosion = _pool.PopFromPool(explosionPrefab);
        if (explosion != null) {
            explosion.SetOverrideSound(deathSound);
            explosion.Init(_renderer.transform.position);
        }
        
        yield return new WaitForSeconds(timeBetweenExplosionAndRemoval);

        // Hidden only after the delay, so the explosion plays over a visible sprite.
        _renderer.enabled = false;
        
        if (_pilotHint != null) {
            _pilotHint.Remove(RemoveReasonEnum.Dependency);
            _pilotHint = null;
        }
        
        // If ejection is not allowed, the player is reported dead with a 3 second value and its
        // state loses pilot status.
        if (CanEject()) {
            _playersManager.EjectPilot(this);
        } else {
            _mapPlayersManager.PlayerDead(this, 3f);
            _playerState.isPilot = false;
        }
    }

    public bool IsFriendlyFireEnabled() {
        return false;
    }

    public bool IsDirectlyDamageable() {
        return true;
    }

    public VulnerabilityStrength GetVulnerability(VulnerabilityType type) {
        return VulnerabilityStrength.Immune;
    }

    public float GetAttackStrength(int damage, VulnerabilityType type) {
        return 0f;
    }

    public bool IsFacingRight() {
        return true;
    }
    
    public void SetVisible(bool visible) {
        _renderer.enabled = visible;
    }
    
    /// <summary>
    /// A fully shielded planet blocks ejection whatever the base rule says; the map check runs
    /// first.
    /// </summary>
    public override bool CanEject() {
        return !_mapState.WholePlanetShielded() && base.CanEject();
    }
    
    /// <summary>
    /// Starts at 5 and passes through the module chain; the int overload truncates the float
    /// result.
    /// </summary>
    public int GetVisionRange() {
        var visionRange = 5;
        visionRange = _moduleHandler.AdjustValue(ModulableValueType.MapVisionRange, visionRange);
        return visionRange;
    }
}
