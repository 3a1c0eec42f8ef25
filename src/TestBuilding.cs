using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Simple debug version of "Building" that never loses health, and regenerates all weakspots automatically after a delay.
/// </summary>
public class TestBuilding : Building
{
    public float restoreDelay;
    private WeakPoint[] _weakPoints;
    private Coroutine _restoreWeakPointsCoroutine;

    // Overriding ReduceHealth so it doesn't do anything
    public override void ReduceHealth(int damage, IDamageSource source) {}

    // Overriding OnIncomingDamage to keep restarting a restore weakpoints coroutine after a delay
    public override void OnIncomingDamage(DamageResult result, IDamageSource source, bool react = true, bool popNumbers = true)
    {
        // Each hit restarts the delay, so weak points come back only after restoreDelay seconds
        // with no further damage.
        if (_restoreWeakPointsCoroutine != null)
        {
            StopCoroutine(_restoreWeakPointsCoroutine);
        }
        _restoreWeakPointsCoroutine = StartCoroutine(RestoreWeakPointsCoroutine());
    }

    private IEnumerator RestoreWeakPointsCoroutine()
    {
        yield return new WaitForSeconds(restoreDelay);

        if (_weakPoints == null) 
        {
            // Weak points are looked up once, on the first restore, and cached.
            _weakPoints = GetComponentsInChildren<WeakPoint>();
        }

        for (int i = 0; i < _weakPoints.Length; i++)
        {
            _weakPoints[i].DebugRestore();
        }

        _restoreWeakPointsCoroutine = null;
    }
}
