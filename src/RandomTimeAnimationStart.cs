/*
 * On every enable, it restarts layer 0's current state at a random normalized time between 0 and
 * 1, so instances don't animate in sync.
 */
using UnityEngine;

public class RandomTimeAnimationStart : SafeBehaviour {

	#region InnerVariables

	private Animator _animator;

	#endregion

	#region Unity Methods

	protected override void Initialize() {
		base.Initialize();

		_animator = GetComponent<Animator>();
	}

	private void OnEnable() {
		int shortNameHash = _animator.GetCurrentAnimatorStateInfo(0).shortNameHash;
		_animator.Play(shortNameHash, 0, RandomUtils.Range(0f, 1f));
	}

	#endregion
}
