/*
 * Base for pooled death sequences: DeathCoroutine runs StartDeath, waits for ProcessDeathCoroutine
 * to finish, then runs EndDeath, and subclasses override those three steps. Initialize caches the
 * Animator, whether it has the Death parameter, and the starting rotation, which OnPop restores
 * when a pooled instance is reused.
 */
using System.Collections;
using UnityEngine;

public abstract class BaseDeathSequence : Preloadable, IPoppable
{
	protected Animator _animator;

	private bool _hasDeathAnimParam;

	private float _originalRotation;

	protected override void Initialize()
	{
		base.Initialize();
		_animator = GetComponent<Animator>(false);
		// Cached once, so AnimateDeath and OnPop skip the bool when the Animator is missing or
		// lacks the Death parameter.
		_hasDeathAnimParam = _animator != null && _animator.HasAnimationParameter(AnimatorConstants.Death);
		_originalRotation = base.transform.GetRotation();
	}

	public void OnPop(bool isNew)
	{
		if (!isNew)
		{
			base.transform.SetClampedRotation(_originalRotation);
			if (_hasDeathAnimParam)
			{
				_animator.SetBool(AnimatorConstants.Death, value: false);
			}
		}
	}

	public virtual float GetPostDeathDelay()
	{
		return 3f;
	}

	protected void AnimateDeath()
	{
		if (_hasDeathAnimParam)
		{
			_animator.SetBool(AnimatorConstants.Death, value: true);
		}
	}

	public IEnumerator DeathCoroutine(Vector2 knockbackVelocity)
	{
		StartDeath(knockbackVelocity);
		yield return StartCoroutine(ProcessDeathCoroutine());
		EndDeath();
	}

	protected virtual void StartDeath(Vector2 knockbackVelocity)
	{
	}

	protected virtual IEnumerator ProcessDeathCoroutine()
	{
		yield return null;
	}

	protected virtual void EndDeath()
	{
	}
}
