using UnityEngine;
using UnityEngine.UI;

// Display an icon and a cooldown overlay
public class CooldownIcon : PoolObject
{
	// Inspector Variables
	public Image iconImage; // Icon image

	public Text cooldownNumber; // Text to display remaining time until cooldown clear
	public Image cooldownOverlay; // Image overlaid on top of icon to represent cooldown

	// Cached references
	protected CanvasManager _canvasManager;

	// Private members
	private Sprite _iconSprite;

	// Icon shape
	private IconShapeEnum _iconShape;

	// Icon scale
	protected float _scale = 1f;

	// -------
	// Initialization
	protected override void Initialize()
	{
		base.Initialize();

		_canvasManager = Managers.Canvas;

		cooldownOverlay.enabled = false;
	}

	// Change the scale of the icon
	public void SetScale(float scale)
	{
		_scale = scale;
		transform.SetScale(_scale);
	}

	// Set an icon sprite
	public void SetIconSprite(Sprite iconSprite, IconShapeEnum shape)
	{
		_iconSprite = iconSprite;
		_iconShape = shape;

		Refresh();
	}

	// Change the icon's fields
	public virtual void Refresh()
	{
		iconImage.sprite = GetIconSprite();
		iconImage.enabled = iconImage.sprite != null;

		if(iconImage.sprite == null)
		{
			// An icon without a sprite never shows a leftover cooldown.
			ClearCooldown();
		}
	}

	// Show a cooldown from the remaining and total cooldown
	public void SetCooldown(float remainingCooldown, float totalCooldown, bool asPercentage)
	{
		EnsureInitialized();

		// A totalCooldown of zero gives an infinite or NaN ratio. NaN fails the <= 0 test and
		// takes the overlay branch.
		float cooldownRatio = remainingCooldown / totalCooldown;

		if (cooldownRatio <= 0f)
		{
			ClearCooldown();
		}
		else
		{
			cooldownOverlay.enabled = true;
			cooldownOverlay.sprite = _canvasManager.GetCooldownOverlaySprite(cooldownRatio, GetIconShape());
			// The percentage is scaled by 99, so it shows at most 99% and never reaches 100% while
			// the cooldown is active. For example, a ratio of 0.25 shows 74%.
			cooldownNumber.text = asPercentage ? string.Format("{0:0}%", (1f - cooldownRatio) * 99f) : string.Format("{0}", Mathf.CeilToInt(remainingCooldown));
		}
	}

	// Clear the cooldown overlay
	private void ClearCooldown()
	{
		cooldownOverlay.enabled = false;

		// The text is written only when it is not already empty.
		if(cooldownNumber.text.Length > 0)
		{
			cooldownNumber.text = string.Empty;
		}
	}

	// Overlay a grey overlay
	public void SetDisabled()
	{
		cooldownOverlay.enabled = true;
		// A ratio of 1 selects the first sprite, which is the fullest overlay.
		cooldownOverlay.sprite = _canvasManager.GetCooldownOverlaySprite(1f, GetIconShape());
		cooldownNumber.text = string.Empty;
	}

	// Get the icon's sprite
	protected virtual Sprite GetIconSprite()
	{
		return _iconSprite;
	}

	// Get the icon's shape
	protected virtual IconShapeEnum GetIconShape()
	{
		return _iconShape;
	}
}
