/*
 * Spawns scrap and other pickups when targets are destroyed, and gathers them when collection is
 * forced. TargetDestroyed caps the target's value and converts it to scrap, then splits the scrap
 * into pooled coin prefabs. For each non-scrap pickup type it adds a fraction to a carried-over
 * counter, so one pickup drops per configured amount of scrap. Pickup travelers register and
 * unregister themselves here. CollectEverythingCoroutine pulls in pickups and attached bullets,
 * then waits for or forces the remaining travelers to finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PickupManager : BaseManager
{
    [Header("Pickups")]
    [Tooltip("List of scrap pickup prefabs, sorted from HIGHEST to LOWEST scrap value.")]
    public ScrapPickup[] scrapPickupPrefabs;

    [Tooltip("Non-scrap pickups, as well as their drop rate.")]
    [ArrayElementTitle("pickupPrefab")]
    public PickupRatio[] pickupRatios;

    [Header("On Picked Up")]
    [ArrayElementTitle("pickup")]
    public OnPickedUpInfo[] onPickedUp;

    [Tooltip("Effect used when a pickup is collected.")]
    public PlayerPickupTraveler playerPickupTravelerPrefab;

    [System.Serializable]
    public class PickupRatio
    {
        public Pickup pickupPrefab;

        [Tooltip("Drop one pickup every this many scrap dropped (cumulative).")]
        public int scrapPerPickup;
    }

    [System.Serializable]
    public class OnPickedUpInfo
    {
        public PickupType pickup;
        public bool useLargeEffect;
        public AudioClip sound;
        public RuntimeAnimatorController animationController;
        public float alpha = 1f;
    }

    /// <summary>
    /// Spawn velocity is this base speed plus speed noise, in a direction varied by the angle
    /// noise.
    /// </summary>
    private const float PickupSpawnSpeed = 15f;
    private const float PickupSpawnSpeedNoise = 1f;
    private const float PickupSpawnAngleNoise = 45f;
    private const float ForceCollectGraceTime = 1f; // Edge case where it may have skipped and left a pickup in screen unnecessarily.
    private const float InitialPickupProgress = 0.5f; // If a scraptype is at 0.9/1 progress when a new type spawns, should be half-progressed.
    private const int MaxEnemyValue = 1000; // Arbitrary safety measure to keep from spawning an absurd number of pickups on the edge case of an enemy with large value (or value-artmifying effects).

    private List<AttachableBullet> _bulletPickups = new List<AttachableBullet>();
    /// <summary>
    /// Travelers still on their way; ForceCollectCoroutine waits for this list to empty.
    /// </summary>
    private List<BasePickupTraveler> _activePickupTravelers = new List<BasePickupTraveler>();
    /// <summary>
    /// Fractional progress toward the next drop of each non-scrap prefab, carried from one kill to
    /// the next.
    /// </summary>
    private Dictionary<Pickup, float> _dropProgress = new Dictionary<Pickup, float>();

    private AudioManager _audioManager;
    private PlayersManager _playersManager;
    private PoolManager _pool;
    
    
    protected override void Initialize()
    {
        base.Initialize();
        _audioManager = Managers.Audio;
        _playersManager = Managers.Players;
        _pool = Managers.Pool;

        playerPickupTravelerPrefab.EnsurePreloaded(_pool, GameConstants.ExtraLargePreloadAmount);
        
        for (int i = 0; i < scrapPickupPrefabs.Length; i++)
        {
            scrapPickupPrefabs[i].EnsurePreloaded(_pool, GameConstants.LargePreloadAmount);
        }

        for (int i = 0; i < pickupRatios.Length; i++)
        {
            // Each type starts half filled; e.g. with scrapPerPickup 100, the first drop comes
            // once more than 50 scrap has been dropped.
            _dropProgress.Add(pickupRatios[i].pickupPrefab, InitialPickupProgress);
        }
    }


    public void TargetDestroyed(ITarget target, int bonusValue = 0)
    {
        Vector2 position = target.GetCenter();

        int enemyValue = target.GetValue() + bonusValue;
        if (enemyValue > MaxEnemyValue)
        {
            Log.Warn($"Enemy value {enemyValue} exceeds maximum value {MaxEnemyValue}. Capping value to the latter for performance.");
            enemyValue = MaxEnemyValue;
        }

        // The cap is applied to the value before conversion, which limits how many coins and
        // pickups one kill can create.
        int scrap = CurrencyConstants.ValueToScrap.Convert(enemyValue);

        SpawnScrap(position, scrap);

        for (int i = 0; i < pickupRatios.Length; i++)
        {
            // Each type gets scrap divided by its ratio; e.g. 30 scrap at 100 per pickup adds 0.3
            // progress.
            SpawnPickups(pickupRatios[i].pickupPrefab, position, (float) scrap / pickupRatios[i].scrapPerPickup);
        }
    }

    public void SpawnScrap(Vector2 position, int scrap)
    {
        foreach (ScrapPickup scrapElement in scrapPickupPrefabs)
        {
            // Greedy split from the highest denomination. A coin is used only while twice its
            // value still remains, so the bigger coins leave room for smaller ones. The smallest
            // coin takes every remaining unit of its value.
            bool isSmallest = scrapElement == scrapPickupPrefabs[scrapPickupPrefabs.Length - 1];
            // E.g. coin values 10, 5, 1 and 23 scrap: one 10 (20 <= 23, leaving 13), one 5 (10 <=
            // 13, leaving 8), then eight 1s.
            while (scrapElement.GetValue() * (isSmallest ? 1 : 2) <= scrap)
            {
                ScrapPickup scrapUnit = _pool.PopFromPool<ScrapPickup>(scrapElement, this.transform);

                scrapUnit.SetPosition(position);
                scrapUnit.SetVelocity(GetPickupVelocity(), HitStopInteractionEnum.ApplyAfterHitStop);
                
                scrap -= scrapElement.GetValue();
            }
        }
    }

    private void SpawnPickups(Pickup pickupPrefab, Vector2 position, float pickups)
    {
        // Strict > keeps exactly 1.0 as progress until a later kill pushes it past; e.g. 0.5 + 0.7
        // = 1.2 drops one and stores 0.2.
        pickups += _dropProgress[pickupPrefab];

        while (pickups > 1)
        {
            Pickup pickup = _pool.PopFromPool<Pickup>(pickupPrefab, this.transform);

            pickup.SetPosition(position);
            pickup.SetVelocity(GetPickupVelocity(), HitStopInteractionEnum.ApplyAfterHitStop);

            pickups--;
        }
        _dropProgress[pickupPrefab] = pickups;
    }

    private Vector2 GetPickupVelocity()
    {
        Vector2 direction = DirectionUtils.AngleToUnaryVector(RandomUtils.Noise(PickupSpawnAngleNoise));
        float speed = PickupSpawnSpeed + RandomUtils.Noise(PickupSpawnSpeedNoise);
        return direction * speed;
    }


    public PlayerPickupTraveler CreatePickupTraveler(Vector2 position, PickupType pickupType, BasePlayer player)
    {
        OnPickedUpInfo effectInfo = null;
        // Takes the first matching entry; effectInfo is used below without a null check, so every
        // pickup type passed in needs an onPickedUp entry.
        for (int i = 0; i < onPickedUp.Length && effectInfo == null; i++)
        {
            if (onPickedUp[i].pickup == pickupType)
            {
                effectInfo = onPickedUp[i];
            }
        }

        PlayerPickupTraveler result = Managers.Canvas.PopUIFromPool(UILayerEnum.PickupTravelers, playerPickupTravelerPrefab);
        result.Spawn(pickupType, player, position);
        result.SetSprite(null, effectInfo.alpha);
        result.SetAnimationController(effectInfo.animationController);

        if(effectInfo.sound != null)
        {
            _audioManager.Play(effectInfo.sound, result.gameObject, false, false, 1f, true, true, true, false);
        }
        
        return result;
    }


    public IEnumerator CollectEverythingCoroutine()
    {
        // Both collectors run concurrently, and the force-collect stage starts only after both
        // finish.
        Coroutine a = StartCoroutine(CollectAllPickupsCoroutine());
        Coroutine b = StartCoroutine(CollectAllProjectilesCoroutine());

        yield return a;
        yield return b;

        yield return ForceCollectCoroutine();
    }

    public IEnumerator CollectAllPickupsCoroutine()
    {
        List<PlayerEntity> entities = new List<PlayerEntity>();

        List<BasePlayer> players = _playersManager.GetPlayers();
        for (int i = 0; i < players.Count; i++)
        {
            var player = players[i] as ActionPlayer;
            if (player != null)
            {
                entities.Add(player.GetEntity());
            }
        }

        if (entities.Count > 0)
        {
            int nPlayer = 0;
            Pickup[] pickups = GetComponentsInChildren<Pickup>();
            // Spreads collection over about half a second of real time; e.g. 10 pickups wait 0.05
            // s between each.
            WaitForSecondsRealtime wait = Managers.Time.WaitForSecondsRealtime(0.5f / pickups.Length);
            for (int i = pickups.Length - 1; i >= 0; i--)
            {
                if (pickups[i] != null && pickups[i].IsActive())
                {
                    pickups[i].OnPickedUp(entities[nPlayer]);
                    // Pickups are handed to the players in turn, round-robin.
                    nPlayer = (nPlayer + 1) % entities.Count;
                    yield return wait;
                }
            }
        }
    }

    public IEnumerator CollectAllProjectilesCoroutine()
    {
        WaitForSecondsRealtime wait = Managers.Time.WaitForSecondsRealtime(0.05f);
        for (int i = 0; i < _bulletPickups.Count; i++)
        {
            // The pause only happens after a bullet actually returns.
            if (ObjectUtils.IsActive(_bulletPickups[i]) && _bulletPickups[i].TryReturnToPlayer())
            {
                yield return wait;
            }
        }
    }

    public IEnumerator ForceCollectCoroutine()
    {
        WaitForEndOfFrame wait = new WaitForEndOfFrame(); // To avoid corutine allocation every frame
        // First waits, in unscaled time, up to the grace time for travelers to finish on their
        // own.
        float forceCollectTime = Time.unscaledTime + ForceCollectGraceTime;
        while (_activePickupTravelers.Count > 0 && Time.unscaledTime < forceCollectTime)
        {
            yield return wait;
        }
        while (_activePickupTravelers.Count > 0)
        {
            _activePickupTravelers[0].Collect();
            yield return wait;
            // NOTE: This version of the code could one day risk becoming an infinite loop if Collect() doesn't return and trigger Unregister()
            // Exercise caution if implementing somewhere else.
        }
    }


    public void RegisterBulletPickup(AttachableBullet bullet)
    {
        _bulletPickups.Add(bullet);
    }

    public void RegisterTraveler(BasePickupTraveler effect)
    {
        _activePickupTravelers.Add(effect);
    }

    public void UnregisterTraveler(BasePickupTraveler effect)
    {
        _activePickupTravelers.Remove(effect);
    }
}
