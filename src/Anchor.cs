using System.Collections.Generic;

/// <summary>
/// Class used for objects or weapons that will move with a particular element.
/// </summary>
public class Anchor : Preloadable {
	private List<PoolObject> _anchoredObjects = new List<PoolObject>();

	/// <summary>
	/// The pooled copy is parented here and takes the prefab's local position.
	/// </summary>
	public void AddObject(PoolObject gunPrefab) {
		PoolObject anchoredObject = Managers.Pool.PopFromPool<PoolObject>(gunPrefab, gameObject.transform, true, true);
		anchoredObject.ResetScale();
		anchoredObject.transform.localPosition = gunPrefab.gameObject.transform.localPosition;
		_anchoredObjects.Add(anchoredObject);
	}

	/// <summary>
	/// Removes every anchored object and forgets it, so a later AddObject starts empty.
	/// </summary>
	public void ClearObjects(RemoveReasonEnum reason) {
		// We don't want to be holding guns while the machine is breaking up!
		foreach (var anchoredObject in _anchoredObjects) {
			anchoredObject.Remove(reason);
		}
		_anchoredObjects.Clear();
	}
}
