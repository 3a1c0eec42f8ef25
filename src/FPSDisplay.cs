/*
 * Shows frames per second and/or the longest frame time in a text, refreshing about once a second.
 * Update counts frames and tracks the longest gap between successive Update calls. Once more than
 * a second has passed, it writes both values and clears the counters. The enable methods switch
 * each readout and keep the object active only while at least one readout is wanted.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displays information about current FPS.
/// </summary>
public class FPSDisplay : SafeBehaviour
{
	private const string FPSFormatString = "{0} FPS";
	private const string LongestFrameTimeFormatString = "0.000 LFT";

	private const float DisplayRefreshRate = 1f;

	public Text fpsText;

	private bool _displayFps;
	private bool _displayLongestFrameTime;

	private int _frames;
	private float _previousFrameTimestamp;
	private float _lastDisplayUpdate;
	private float _longestFrameTime;

	// MonoBehaviour

	private void Start()
	{
		ResetDisplay();
	}

	private void Update()
	{
		this._frames += 1;

		// Longest frame time
		float currentTimeStamp = Time.realtimeSinceStartup;
		float currentFrameTime = currentTimeStamp - this._previousFrameTimestamp;
		
		if (currentFrameTime > this._longestFrameTime)
		{
			this._longestFrameTime = currentFrameTime;
		}

		float timeSpan = currentTimeStamp - this._lastDisplayUpdate;

		if (timeSpan > DisplayRefreshRate)
		{
			// Frames are averaged over the real elapsed span; for example, 75 frames in 1.25 s
			// gives 60.
			int frameRate = Mathf.RoundToInt(this._frames / timeSpan);
			string content = string.Empty;

			if (this._displayFps)
            {
				content += string.Format(FPSFormatString, frameRate);
			}

			if (this._displayLongestFrameTime)
			{
				// The newline separates the two readouts only when both are on.
				if (content != string.Empty)
                {
					content += "\n";
                }

				// Shows the frame time in seconds with three decimals, followed by the LFT label.
				content += this._longestFrameTime.ToString(LongestFrameTimeFormatString);
			}

			this.fpsText.text = content;

			this._lastDisplayUpdate = Time.realtimeSinceStartup;
			this._frames = 0;
			this._longestFrameTime = 0f;
		}

		this._previousFrameTimestamp = Time.realtimeSinceStartup;
	}

	// Public methods

	public void EnableFPSDisplay(bool enable)
	{
		this._displayFps = enable;

		OnDisplayChange();
	}

	public void EnableLongestFrameTimeDisplay(bool enable)
    {
		this._displayLongestFrameTime = enable;
		this._longestFrameTime = 0f;

		OnDisplayChange();
    }

	// Private methods

	private void ResetDisplay()
	{
		this._longestFrameTime = 0f;
		this._previousFrameTimestamp = Time.realtimeSinceStartup;
	}

	private void OnDisplayChange()
	{
		bool display = this._displayFps || this._displayLongestFrameTime;

		// Timing resets only when the active state changes, so the first frame after reactivation
		// does not count the hidden interval.
		if (this.gameObject.activeSelf != display)
		{
			SetGameObjectActive(display);
			ResetDisplay();
		}
	}
}
