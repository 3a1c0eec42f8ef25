/*
 * Shows a connector image between planets. It uses whichever configured sprite was authored for
 * the angle nearest the requested one, and tints it yellow or gray for highlighting.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlanetConnection : SafeBehaviour
{
	[Serializable]
	public class ConnectionSprite
	{
		public float connectionAngle;
		public Sprite sprite;
	}

	public Image image;
	[ArrayElementTitle("connectionAngle")]
	public ConnectionSprite[] connectionImages;

	/// <summary>
	/// Linear search for the smallest absolute angle difference. Ties keep the earlier entry, and
	/// an empty array returns null. Angles are not wrapped, so 350 and 10 count as 340 apart.
	/// </summary>
	public Sprite GetConnectionSprite(float angle)
	{
		Sprite closestSprite = null;
		float closestDifference = float.MaxValue;
		for (var i = 0; i < connectionImages.Length; i++)
		{
			float currentDifference = Mathf.Abs(angle - connectionImages[i].connectionAngle);
			if (currentDifference < closestDifference)
			{
				closestDifference = currentDifference;
				closestSprite = connectionImages[i].sprite;
			}
		}

		return closestSprite;
	}

	public void SetAngle(float angle)
	{
		image.sprite = GetConnectionSprite(angle);
		// Moving to first sibling makes the connection draw behind its sibling UI elements.
		transform.SetAsFirstSibling();
	}

	public void Highlight(bool highlight)
	{
		image.color = highlight ? Colors.Yellow : Colors.Gray;
	}
}
