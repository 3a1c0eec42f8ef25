/*
 * Destroys a pooled object on its first trigger contact once a short grace period after OnPop has
 * passed. The hit plays the attached death sequence, aimed away from the other collider, and then
 * removes the object from its pool as destroyed.
 */
using UnityEngine;

public class Destroyable : SafeBehaviour, IPoppable, IVisible
{
	private const float GraceTime = .05F;

	private PoolObject _poolObject;
	private Collider2D _collider;
	private BaseDeathSequence _deathSequence;
	private RendererGroup _rendererGroup;
	private float _endGraceTime;
	private bool _hit;
	
	protected override void Initialize()
	{
		base.Initialize();

		_poolObject = GetComponent<PoolObject>();
		_collider = GetComponent<Collider2D>();
		_deathSequence = GetComponent<BaseDeathSequence>();
		_rendererGroup = new RendererGroup(this);
	}
	
	public void OnPop(bool isNew)
	{
		_endGraceTime = Time.time + GraceTime;
	}
	
	private void OnTriggerStay2D(Collider2D collider)
	{
		CheckDestroy(collider);
	}

	private void OnTriggerEnter2D(Collider2D collider)
	{
		CheckDestroy(collider);
	}

	private void CheckDestroy(Collider2D collider)
	{
		// The _hit flag stops OnTriggerStay2D from starting a second death on later frames.
		// Contacts earlier than GraceTime after OnPop are ignored.
		if (!_hit && Time.time > _endGraceTime)
		{
			_hit = true;
			StartCoroutine(DeathCoroutine(_collider.bounds.center - collider.bounds.center));
		}
	}
	
	private System.Collections.IEnumerator DeathCoroutine(Vector2 direction)
	{
		yield return _deathSequence.DeathCoroutine(direction);
		// _hit is cleared before removal so that a reused pooled object can be hit again.
		_hit = false;
		_poolObject.Remove(RemoveReasonEnum.Destroyed);
	}

	public void SetVisible(bool visible)
	{
		_rendererGroup.SetVisible(visible);
	}
}
