/*
 * Drives one animated layer of a planet icon. It picks a random animator controller at
 * initialization, then applies flips and a material on request, and keeps the animator's Reverse
 * flag matching the horizontal flip.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetPart : SafeBehaviour
{
	public RuntimeAnimatorController[] possibleAnimatorControllers;

	private Animator _animator;
	private Image _image;
	private bool _flipX;

	protected override void Initialize()
	{
		base.Initialize();
		_animator = GetComponent<Animator>();
		_animator.runtimeAnimatorController = RandomUtils.RandomElement(possibleAnimatorControllers);
		_image = GetComponent<Image>();
	}

	public void Initialize(bool flipX, bool flipY, Material material)
	{
		_flipX = flipX;

		_image.transform.localScale = new Vector3(
			flipX ? -1f : 1f,
			flipY ? -1f : 1f,
			1f);

		_image.material = material;
		UpdateAnimator();
		// Restarts playback at normalized time 0, so each newly set up part animates from its
		// start.
		_animator.Play(0, -1, 0f);
	}

	void OnEnable()
	{
		// The stored flip is reapplied every time the object is enabled, so the Reverse flag still
		// matches after the object is toggled off and on.
		UpdateAnimator();
	}

	private void UpdateAnimator()
	{
		_animator.SetBool("Reverse", _flipX);
	}
}
