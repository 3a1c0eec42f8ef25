/*
 * Stacks UI displays downward from the top or upward from the bottom of the screen. Initialize
 * sets the start position and direction and must run before PositionDisplay. PositionDisplay
 * anchors each display, places it relative to the previous one and records it as the new
 * reference.
 */
using UnityEngine;

/// <summary>
/// PLacement helper for UI screen displays relative to each other.
/// </summary>
public class DisplayPositioner
{
	// Types

	public enum DisplayRelativePosition
    {
		DontMove,
		SameLine,
		NextLine
    }

	// Constants

	private const float InterDisplayYSpacing = 2f;

	// Members

	private BaseDisplay _lastDisplay;
	
	private Vector2 _currentPosition;
	private bool _bottom;

	// Constructors

	public void Initialize(Vector2 position, bool bottom = false)
	{
		this._currentPosition = position;
		this._bottom = bottom;

		this._lastDisplay = null;
	}

	// Public methods

	public void PositionDisplay(BaseDisplay display, DisplayRelativePosition linePos = DisplayRelativePosition.NextLine)
    {
		display.SetAnchor(new Vector2(0f, this._bottom ? 0f : 1f));
		this._currentPosition.x = display.GetEdgeMarginX();

		Vector2 displaySize = display.GetSize();

		if (this._lastDisplay == null)
        {
			// The first display moves by half its height, so tracked positions are display
			// centres.
			Advance(displaySize.y / 2f);
        }
		else
        {
			Vector2 lastSize = this._lastDisplay.GetSize();

			switch (linePos)
            {
				case DisplayRelativePosition.DontMove:

					break;

				case DisplayRelativePosition.SameLine:

					// x was just reset to the edge margin, so the display sits one
					// previous-display width to the right of the margin.
					this._currentPosition.x += lastSize.x;

					if (displaySize.y > lastSize.y)
                    {
						Advance((displaySize.y - lastSize.y) / 2f);
                    }
					break;

				case DisplayRelativePosition.NextLine:

					float advance = 0f;
					// Centre to centre: a previous display 10 high and a new one 6 high advance 5
					// + 2 + 3 = 10.
					advance += lastSize.y / 2f;
					advance += InterDisplayYSpacing;
					advance += displaySize.y / 2f;

					Advance(advance);
					break;
			}
		}

		display.SetLocalOffset(this._currentPosition);
		this._lastDisplay = display;
	}

	// Private methods

	private void Advance(float advance)
    {
		if (!this._bottom)
        {
			// Top-anchored layouts grow downward, so the step becomes negative.
			advance = -advance;
        }

		this._currentPosition.y += advance;
		this._currentPosition.y = Mathf.Round(this._currentPosition.y);
	}
}
