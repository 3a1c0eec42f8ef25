/*
 * Queues spawn callbacks by SpawnOrderEnum and runs them at one of two moments: when preloading
 * completes, for orders not marked SpawnAfterIntro, or when the stage starts, for orders that are.
 * SpawnAll walks the enum values in declaration order, so earlier orders run first, and drops each
 * order's delegates once invoked, so a registration runs once. A registration that arrives after
 * its moment has passed is run one frame later. The class also keeps a set of spawnables whose
 * bounds are marked as initialized.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpawnManager : BaseManager
{
    public delegate void SimpleDelegate();

    public TextureConsolidator textureConsolidatorPrefab;
    
    /// <summary>
    /// One multicast delegate per order; delegates combined with += run in the order they were
    /// registered.
    /// </summary>
    private Dictionary<SpawnOrderEnum, SimpleDelegate> _spawnEvents = new Dictionary<SpawnOrderEnum, SimpleDelegate>();
    private GameFlowManager _gameFlowManager;
    private bool _preloadComplete;
    private HashSet<Spawnable> _initializedPrefabs = new HashSet<Spawnable>();
    
    protected override void Initialize()
    {
        base.Initialize();
        
        _gameFlowManager = Managers.GameFlow;
        Managers.Event.onPreloadComplete += OnPreloadComplete;
        Managers.Event.onStageStart += OnStageStart;
    }

    public void RegisterSpawner(SpawnOrderEnum order, SimpleDelegate action)
    {
        EnsureInitialized();
        
        bool postIntro = order.SpawnAfterIntro();
        // Post-intro orders have passed once the stage has started, and the others once preloading
        // has completed.
        bool alreadySpawned = postIntro ? _gameFlowManager.HasStageStarted() : _preloadComplete;
        
        if (_spawnEvents.ContainsKey(order))
        {
            _spawnEvents[order] += action;
        }
        else
        {
            _spawnEvents.Add(order, action);
        }

        // A late registration is run one frame later, and that SpawnAll call also runs every other
        // pending order of the same phase.
        if (alreadySpawned)
        {
            StartCoroutine(TimeUtils.DoAfterFrames(
                ()=>{ SpawnAll(postIntro); },
                1));
        }
    }

    private void OnPreloadComplete()
    {
        _preloadComplete = true;
        SpawnAll(false);
    }

    private void OnStageStart()
    {
        SpawnAll(true);
    }

    private void SpawnAll(bool postIntro)
    {
        foreach (SpawnOrderEnum order in Enum.GetValues(typeof(SpawnOrderEnum)))
        {
            if (order.SpawnAfterIntro() == postIntro && _spawnEvents.ContainsKey(order))
            {
                // Removing entries here is allowed because the loop walks the enum's value array,
                // not the dictionary.
                _spawnEvents[order].Invoke();
                _spawnEvents.Remove(order);
            }
        }
    }
    
    public bool AreBoundsInitialized(Spawnable spawnable)
    {
        // Entries are added only through SetBoundsInitialized and are never removed here.
        return _initializedPrefabs.Contains(spawnable);
    }
    
    public void SetBoundsInitialized(Spawnable spawnable)
    {
        _initializedPrefabs.Add(spawnable);
    }
}
