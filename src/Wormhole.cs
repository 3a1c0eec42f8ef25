/*
 * Pooled portal paired with an exit. When a warpable object that is small enough enters the
 * trigger, the portal asks its exit to move the object to the exit's centre. The exit records each
 * object it sends in a list, and two lists are swapped every FixedUpdate. This stops an arrival
 * from being warped straight back during that step and the next. Removal plays a despawn animation
 * and sound, then waits a grace period before returning the object to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class Wormhole : PoolObject
{
    public AudioClip spawnSound;
    public AudioClip despawnSound;
    public AudioClip enterSound;
    public AudioClip exitSound;

    private AudioManager _audioManager;
    private Animator _animator;
    private float _maxArea;
    private Wormhole _exit;

    private List<PhysicalObject> _ignoreObjects_thisFrame = new List<PhysicalObject>();
    private List<PhysicalObject> _ignoreObjects_lastFrame = new List<PhysicalObject>();

    private const float RadiusMargin = 1f;
    private const float DespawnGracePeriod = 1f;


    protected override void Initialize()
    {
        base.Initialize();

        _audioManager = Managers.Audio;
        _animator = GetComponent<Animator>();
        // _maxArea is (radius + margin)^2 and is compared with extents.x * extents.y. With radius
        // 2 the limit is 9, so an object 4 by 4 (extents product 4) can warp.
        _maxArea = Mathf.Pow(GetComponent<CircleCollider2D>().radius + RadiusMargin, 2);
    }

    public override void SetPosition(Vector2 position)
    {
        _audioManager.Play(spawnSound, gameObject);
        base.SetPosition(position);
    }

    public void SetExit(Wormhole exit)
    {
        _exit = exit;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        PhysicalObject physicalObject = collision.GetComponentInParent<PhysicalObject>();

        if (this.CanWarp(physicalObject))
        {
            _audioManager.Play(enterSound, gameObject);
            // SetExit must have been called before any object enters.
            _exit.SendObject(physicalObject);
        }
    }

    private bool CanWarp(PhysicalObject physicalObject)
    {
        bool result = true;

        result = result && (physicalObject != null);
        // The && chain short-circuits, so CanWarp is never called on a null object.
        result = result && physicalObject.CanWarp();

        result = result && !_ignoreObjects_thisFrame.Contains(physicalObject);
        // Checking both lists also covers an object that arrived during the previous physics step.
        result = result && !_ignoreObjects_lastFrame.Contains(physicalObject);

        if (result)
        {
            Vector2 objectDimensions = physicalObject.GetBounds().extents;
            result = (objectDimensions.x * objectDimensions.y) < _maxArea;
        }

        return result;
    }

    public void SendObject(PhysicalObject physicalObject)
    {
        _audioManager.Play(exitSound, gameObject);

        // The object is recorded on this wormhole because it lands inside this wormhole's own
        // trigger.
        _ignoreObjects_thisFrame.Add(physicalObject);
        physicalObject.WarpTo(GetCenter());
    }

    public void FixedUpdate()
    {
        _ignoreObjects_lastFrame.Clear();

        // After the swap, this step's arrivals become last step's, and the emptied list collects
        // the next step, so each entry survives two FixedUpdates.
        ObjectUtils.Swap(ref _ignoreObjects_thisFrame, ref _ignoreObjects_lastFrame);
    }

    public override void Remove(RemoveReasonEnum reason)
    {
        // Removal is deferred: base.Remove runs only after the despawn animation trigger and
        // DespawnGracePeriod.
        StartCoroutine(RemoveCoroutine(reason));
    }
    private System.Collections.IEnumerator RemoveCoroutine(RemoveReasonEnum reason)
    {
        _animator.SetTrigger(AnimatorConstants.Despawn);

        _audioManager.Play(despawnSound, gameObject);

        yield return new WaitForSeconds(DespawnGracePeriod);
        base.Remove(reason);
    }
}
