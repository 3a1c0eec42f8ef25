using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Show texts on screen to debug the game.
/// This object is pooled for performance reasons.
/// </summary>
public class DebugText : PoolObject
{
	// Members

	public Text text;

	private GameObject _source;

	// Public methods

	public void SetSource(GameObject source)
	{
		this._source = source;
	}

	// MonoBehaviour

	private void Update()
	{
		// Follows the source every frame and removes itself once the source is inactive, so
		// SetSource must be called before the first Update.
		if (this._source.IsActive())
		{
			SetPosition(this._source.GetPosition());
		}
		else
		{
			Remove(RemoveReasonEnum.Dependency);
		}
	}
}
