using UnityEngine;

/// <summary>
/// UI Display for player Eject ultimates. Shows a countdown of the cooldown, can also show that the player can return to the surface.
/// </summary>
public class EjectDisplay : BaseDisplay
{
	// Constants

	/// <summary>
	/// Static size of the ultimate icon, for all display objects.
	/// </summary>
	private static readonly Vector2 Size = new Vector2(24f, 22f);

	/// <summary>
	/// Extra margin between the score text and the edge of the screen.
	/// </summary>
	private const float ExtraMarginX = 4f;

	// Members

	public CooldownIcon ejectIcon;

	public Sprite ejectSprite;
	public Sprite ejectArrivalSprite;

	private EjectModeEnum _ejectMode;

	// Public methods

	public void Refresh()
    {
		// The icon is hidden in mode None, and Arrival mode swaps in the arrival sprite.
		this.ejectIcon.SetGameObjectActive(this._ejectMode != EjectModeEnum.None);
		this.ejectIcon.SetIconSprite(this._ejectMode == EjectModeEnum.Arrival ? this.ejectArrivalSprite : this.ejectSprite, IconShapeEnum.Octogonal);
	}

	public void SetEjectMode(EjectModeEnum mode)
    {
		this._ejectMode = mode;

		Refresh();
    }

	public void SetEjectCountdown(float cooldown, float maxCooldown)
    {
		// The last argument is true only in Eject mode.
		this.ejectIcon.SetCooldown(cooldown, maxCooldown, this._ejectMode == EjectModeEnum.Eject);
    }

	// BaseDisplay

	public override Vector2 GetSize()
	{
		// This fixed size is shared by all instances, and DisplayPositioner uses it for spacing.
		return Size;
	}

	public override float GetEdgeMarginX()
	{
		// Adds extra space for text width.
		return base.GetEdgeMarginX() + ExtraMarginX;
	}
}
