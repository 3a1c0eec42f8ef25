using UnityEngine;

// A bar that consists of two sprites: a non-changing background and a foreground that reduces in size to show the bar's value
public class SpriteBar : MonoBehaviour
{
	[Tooltip("Width of the bar in game units.")]
	public float barWidth = 10f;
	[Tooltip("Overlay that hides the full bar and slides left as it fills.")]
	public SpriteRenderer emptyBar;

	private float _maxValue = 1f;
	private float _value;

	public void SetValue(float value)
	{
		_value = value;
		if (gameObject.activeInHierarchy)
		{
			UpdateGUI();
		}
	}

	/// <summary>
	/// Does not redraw, so call SetValue afterwards for it to show.
	/// </summary>
	public void SetMaxValue(float maxValue)
	{
		_maxValue = maxValue;
	}

	/// <summary>
	/// SetValue skips the redraw while inactive, so it is brought up to date on enable.
	/// </summary>
	void OnEnable()
	{
		UpdateGUI();
	}

	private void UpdateGUI()
	{
		bool full = IsFull();
		emptyBar.SetGameObjectActive(!full);

		if (!full)
		{
			// The overlay moves right by the filled share of the width, e.g. value 3 of max 4 on a
			// 10-unit bar gives 7.5; a max of zero gives no valid position.
			emptyBar.transform.localPosition = new Vector3(_value * barWidth / _maxValue, 0f, 0f);
		}
	}

	public bool IsFull()
	{
		return _value >= _maxValue;
	}
}
