/*
 * Removes its object with a timeout reason once it has stayed off screen longer than
 * offscreenRemovalTime. It checks every half second and resets the count whenever the object is
 * seen again.
 */
using UnityEngine;
using System.Collections;

public class OffscreenRemover : SafeBehaviour {
    private const float CheckPeriod = 0.5f;
    
    public float offscreenRemovalTime;
    
    private PhysicalObject _physicalObject;
    private float _offscreenTime;

    protected override void Initialize(){
        base.Initialize();
        _physicalObject = GetComponent<PhysicalObject>();
    }

    protected void OnEnable(){
        StartCoroutine(CheckCoroutine());
    }

    /// <summary>
    /// Example: with a removal time of 1, three off-screen checks reach 1.5, which exceeds 1, so
    /// removal happens after about 1.5 seconds. The count restarts each time the object is enabled.
    /// </summary>
    private IEnumerator CheckCoroutine(){
        _offscreenTime = 0;
        var wait = new WaitForSeconds(CheckPeriod);

        do{
            yield return wait;

            if (!_physicalObject.IsOnScreen()) {
                _offscreenTime += CheckPeriod;
            } else {
                _offscreenTime = 0;
            }
        } while (_offscreenTime <= offscreenRemovalTime);

        _physicalObject.Remove(RemoveReasonEnum.TimeOut);
    }
}
