/*
 * Counts down a lifetime for a pooled object and, when it runs out, removes the object through its
 * PoolObject with a timeout reason. OnPop copies the configured lifetime into the current maximum,
 * OnEnable starts the countdown coroutine, and OnDisable or CancelExpiration stops it. A current
 * maximum of zero or less starts no countdown, so the object stays until removed some other way.
 */
using System.Collections;
using UnityEngine;

public class Expirable : SafeBehaviour, IPoppable {
    [Tooltip("Time before the object is removed from the game and returned to the pool. Set to zero for infinite lifespan (remove manually).")]
    public float lifetime = 5f;

    private PoolObject _poolObject;
    protected float _currentMaxLifetime;
    private float _countdownStartTime;
    private Coroutine _lifetimeCoroutine;

    protected override void Initialize() {
        base.Initialize();

        _poolObject = GetComponent<PoolObject>();
    }

    public void OnPop(bool isNew) {
        _currentMaxLifetime = lifetime;
    }

    public void OnEnable() {
        RestartLifetime();
    }

    public void RestartLifetime(float newLifetime) {
        _currentMaxLifetime = newLifetime;
        RestartLifetime();
    }

    public void RestartLifetime() {
        // Any running countdown is cancelled first, so a restart never leaves two coroutines that
        // could each remove the object.
        CancelExpiration();
        if (_currentMaxLifetime > 0) {
            _countdownStartTime = Time.time;
            _lifetimeCoroutine = StartCoroutine(LifetimeCoroutine());    
        }
    }

    public float GetLifetime() {
        if (_lifetimeCoroutine == null) {
            return 0;
        }
        // Returns time elapsed since the countdown began, not time remaining; e.g. started at 10.0
        // and read at 12.5 gives 2.5.
        return Time.time - _countdownStartTime;
    }

    protected virtual IEnumerator LifetimeCoroutine() {
        yield return new WaitForSeconds(_currentMaxLifetime);

        OnExpiration();
        // Clears the stored handle after expiring, so GetLifetime reports 0 from then on.
        CancelExpiration();
    }

    protected virtual void OnExpiration() {
        _poolObject.Remove(RemoveReasonEnum.TimeOut);
    }

    public void CancelExpiration() {
        if (_lifetimeCoroutine != null) {
            StopCoroutine(_lifetimeCoroutine);
            _lifetimeCoroutine = null;
        }
    }

    public void OnDisable() {
        CancelExpiration();
    }
}
