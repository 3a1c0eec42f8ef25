/*
 * Spawner that fires its child AI guns one after another in a round-robin loop, waiting a delay
 * between guns. As guns' root entities die, they leave the rotation and the delay grows, so fewer
 * guns fire more slowly; when none remain, the loop ends. If the damageable it is mounted on
 * reaches zero health, every surviving gun is killed outright and firing stops. Spawn starts the
 * loop, and re-enabling restarts it once the guns have been gathered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SequentialGunRelay : BaseSpawner
{
    #region Editor

    [Tooltip("Time interval between one gun shooting and the next one shooting.")]
    public DiffFloat shootDelay;
    public bool radialShooting;

    #endregion

    #region Fields

    private List<AIGun> _guns = new List<AIGun>();

    private IDamageable _emplacement;
    private int _nextGun;
    private float _currentShootDelay;
    /// <summary>
    /// Equal to shootDelay split over the starting gun count, so losing every gun would double the
    /// delay.
    /// </summary>
    private float _extraShootDelayPerDestroyedGun;
    private bool _gunsInitialized;
    private bool _gunsDestroyed;
    #endregion

    #region Method

    protected override void Initialize()
    {
        base.Initialize();
        // Found on this object or a parent; Update reads its health every frame.
        _emplacement = gameObject.GetDamageableInParent();
    }

    protected void Update()
    {
        // While the mount stays dead this keeps running each frame, and later calls find an empty
        // list.
        if (_emplacement.GetHealth() <= 0)
        {
            DestroyAllGuns();
        }
    }

    protected void OnEnable()
    {
        // Restarts only after a first run has gathered the guns, so an enable before Spawn does
        // nothing.
        if (_gunsInitialized)
        {
            StartCoroutine(ShootCoroutine());
        }   
    }

    #endregion

    #region Behaviour

    public override void Spawn()
    {
        StartCoroutine(ShootCoroutine());
    }

    private IEnumerator ShootCoroutine()
    {
        // Each loop start gathers the guns again and resets the delay from shootDelay.
        InitializeGuns();
        while (!_gunsDestroyed)
        {
            FireNextGun();
            // Fire, then wait, then prune, so the rotation and the delay change once per shot.
            yield return new WaitForSeconds(_currentShootDelay);
            UpdateGuns();
        }
    }

    private void InitializeGuns()
    {
        _guns.Clear();
        _guns.AddRange(GetComponentsInChildren<AIGun>());
        if (radialShooting)
        {
            for (int i = 0; i < _guns.Count; i++)
            {
                // The radial angle points from the relay's position to each gun, with no mirroring
                // for facing.
                _guns[i].angle = (int)DirectionUtils.VectorToAngle360(_guns[i].GetPosition() - GetPosition());
            }
        }
        _currentShootDelay = shootDelay;
        // For example, shootDelay 1 with 4 guns adds 0.25 s for each gun lost.
        _extraShootDelayPerDestroyedGun = (float)shootDelay / _guns.Count;
        _gunsInitialized = true;
    }

    private void UpdateGuns()
    {
        RemoveDestroyedGuns();
        if (_guns.Count <= 0)
        {
            _gunsDestroyed = true;
        }
    }

    private void FireNextGun()
    {
        if (_guns[_nextGun].CanAttack() == CanAttackEnum.Enabled)
        {
            _guns[_nextGun].StartShooting();
        }
        // The index wraps: with 3 guns it goes 0, 1, 2, 0. It advances even when the chosen gun
        // could not attack.
        _nextGun = (_nextGun + 1) % _guns.Count;
    }

    private void RemoveDestroyedGuns()
    {
        for (int i = _guns.Count - 1; i >= 0; i--)
        {
            IEntity entity = _guns[i].GetEmplacement().GetRootEntity();
            if (entity != null && entity.GetHealth() <= 0)
            {
                _guns.RemoveAt(i);
                // Removing a gun before _nextGun shifts the index down, so it still names the same
                // gun. Removing the gun at _nextGun itself steps back to the one before it.
                if (_nextGun >= i)
                {
                    _nextGun--;
                }               
                // Each death lengthens the delay once. For example, 1 s with 4 guns becomes 1.5 s
                // after two losses.
                _currentShootDelay += _extraShootDelayPerDestroyedGun;
            }
        }
        // Clamps the -1 left when the gun at index 0 was removed while it was next.
        _nextGun = Mathf.Max(0, _nextGun);
    }

    private void DestroyAllGuns()
    {
        for (int i = _guns.Count - 1; i >= 0; i--)
        {
            IEntity entity = _guns[i].GetEmplacement().GetRootEntity();
            // Only guns whose root entity exists and is still alive are killed; the list is then
            // cleared either way.
            if (entity != null && entity.GetHealth() > 0)
            {
                entity.InstantKill();
            }
        }
        _guns.Clear();
        _gunsDestroyed = true;
    }

    #endregion

    public override SpawnOrderEnum GetSpawnOrder()
    {
        return SpawnOrderEnum.GunRelay;
    }
}
