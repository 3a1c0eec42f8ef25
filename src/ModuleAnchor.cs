/*
 * Marks a typed attachment point on a player form; MoveToAnchor reparents another behaviour under
 * it and layers it against the form's sprite.
 */
using UnityEngine;

public class ModuleAnchor : SafeBehaviour
{
	public ModuleAnchorType type;

	private PlayerForm _playerForm;
	private AnimationController _animationController;

	protected override void Initialize()
	{
		base.Initialize();
		_playerForm = GetComponentInParent<PlayerForm>();
		_animationController = _playerForm.GetComponent<AnimationController>();
	}

	public AnimationController GetAnimationController()
	{
		return _animationController;
	}

	public void MoveToAnchor(SafeBehaviour other, int zOffset)
	{
		EnsureInitialized();
		// A negative product means the two world x scales point in opposite directions, so the
		// child is mirrored to match before reparenting.
		if (transform.lossyScale.x * other.transform.lossyScale.x < 0f)
		{
			// Lossy variants are needed since we may be parented to, for instance, the back anchor
			other.transform.localScale = other.transform.localScale.Flip();
		}
		ObjectUtils.MoveChild(other, this);
		other.SetZ(_playerForm.GetSpriteRenderer(), zOffset);
	}
}
