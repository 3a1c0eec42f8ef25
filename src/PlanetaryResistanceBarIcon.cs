/*
 * A marker on the resistance bar that uses inactiveMaterial until the current resistance points
 * fall to its threshold. It then switches to its default material and plays an activation effect
 * at its position.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetaryResistanceBarIcon : SafeBehaviour
{
	public AudioVisualEffect activateEffectPrefab;
	public Material inactiveMaterial;

	private Image _image;
	private bool _isActive;
	private int _requiredPoints;

	protected override void Initialize()
	{
		base.Initialize();
		_image = GetComponent<Image>();
	}

	public void Init(int requiredPoints, int currentPoints)
	{
		_requiredPoints = requiredPoints;
		// The icon starts active when the count is already at or below the threshold. For example,
		// required 5 with current 5 starts active with no effect.
		_isActive = currentPoints <= requiredPoints;
		_image.material = _isActive ? null : inactiveMaterial;
	}

	public void SetSprite(Sprite sprite)
	{
		_image.sprite = sprite;
		_image.SetNativeSize();
	}

	public void OnResistancePointsChanged(int currentPoints)
	{
		// Activation only goes one way: rising points never deactivate the icon, and the effect
		// plays only on the transition.
		if (currentPoints <= _requiredPoints && !_isActive)
		{
			_isActive = true;
			_image.material = null;

			Managers.Pool.PopFromPool(activateEffectPrefab, transform).Init(transform.position);
		}
	}
}
