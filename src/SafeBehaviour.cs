/*
 * A base component providing once-only lazy initialization and helpers for components, positions,
 * sorting and UI anchors. Awake calls EnsureInitialized, which first initializes the global
 * Managers and then runs Initialize a single time. Several public methods call it too, so they
 * work even before Awake. Initialize caches a SortingGroup, a child SpriteRenderer and a
 * RectTransform, and records the original sorting layer and order so that ResetSorting can restore
 * them. The sorting overloads that take a reference or a layer and order all end in SetZ(layer,
 * order), which applies to the game object and then to the group or, failing that, the renderer.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;

public abstract class SafeBehaviour : MonoBehaviour {

	protected bool _initialized;

	protected SortingGroup _sortingGroup;
	protected SpriteRenderer _renderer;
	protected RectTransform _rectTransform;

	protected int _originalSortingLayerID;
	protected int _originalSortingOrder;

	virtual protected void Awake() {
		EnsureInitialized();
	}

	virtual public void EnsureInitialized() {
		Managers.EnsureInitialized();
		if (!_initialized) {
			// The flag is set before Initialize runs because Initialize calls SetZ, which calls
			// EnsureInitialized again. Setting it later would cause endless recursion.
			_initialized = true;
			Initialize();
		}
	}

	virtual protected void Initialize() {
		_sortingGroup = GetComponent<SortingGroup>(false);
		_renderer = GetComponentInChildren<SpriteRenderer>(false);
		_rectTransform = GetComponent<RectTransform>(false);

		if (_sortingGroup != null) {
			// The group's own layer and order are written back onto the object before being
			// recorded as the originals. A SortingGroup takes precedence over the renderer.
			SetZ(_sortingGroup, 0);
			(_originalSortingLayerID, _originalSortingOrder) = (_sortingGroup.sortingLayerID, _sortingGroup.sortingOrder);
		} else if (_renderer != null) {
			SetZ(_renderer, 0);
			(_originalSortingLayerID, _originalSortingOrder) = (_renderer.sortingLayerID, _renderer.sortingOrder);
		}
	}

	public bool IsInitialized() {
		return _initialized;
	}

	/// <summary>
	/// These hide the base lookups and by default log an error when the component is missing.
	/// </summary>
	public T GetComponent<T>() {
		return GetComponent<T>(true);
	}

	public T GetComponent<T>(bool required) {
		T component = base.GetComponent<T>();
		if (IsNull(component) && required) {
			Log.Err(typeof(T) + " missing from " + gameObject + ".");
		}
		return component;
	}

	private bool IsNull<T>(T obj) {
		// The Equals check also catches destroyed Unity objects, which are not reference-null but
		// compare equal to null.
		return obj == null || obj.Equals(null);
	}

	public T GetComponentInChildren<T>() {
		return GetComponentInChildren<T>(true, true);
	}

	public T GetComponentInChildren<T>(bool logIfMissing, bool includeInactive) {
		T component = base.GetComponentInChildren<T>(includeInactive);
		if (component == null && logIfMissing) {
			Log.Err(typeof(T) + " missing from " + gameObject + " and its children.");
		}
		return component;
	}

	public T GetComponentInParent<T>() {
		return GetComponentInParent<T>(true, true);
	}

	public T GetComponentInParent<T>(bool logIfMissing, bool includeInactive) {
		// The search starts at this game object itself, then moves up through its ancestors.
		T component = gameObject.GetComponentInParent<T>(includeInactive);
		if (component == null && logIfMissing) {
			Log.Err(typeof(T) + " missing from " + gameObject + " and its ancestors.");
		}
		return component;
	}

	virtual public Vector2 GetPosition() {
		return transform.position;
	}

	virtual public void SetPosition(Vector2 position) {
		ComponentExtensions.SetPosition(this, (Vector3)position);
	}

	public float GetZ() {
		return transform.position.z;
	}

	public void SetZ(float z) {
		gameObject.SetZ(z);
	}

	public void ResetSorting() {
		// Does nothing when neither a group nor a renderer was found at initialization.
		if (_sortingGroup != null || _renderer != null) {
			SetZ(_originalSortingLayerID, _originalSortingOrder);
		}
	}

	virtual public Vector2 GetCenter() {
		return GetPosition() + GetCenterOffset();
	}

	/// <summary>
	/// The base version ignores the delay and returns the current centre.
	/// </summary>
	virtual public Vector2 GetOldCenter(float delay) {
		return GetCenter();
	}

	virtual public void SetCenter(Vector2 center) {
		SetPosition(center - GetCenterOffset());
	}

	virtual public Vector2 GetCenterOffset() {
		return Vector2.zero;
	}

	public GameObject GetGameObject() {
		return gameObject;
	}

	public void SetZ(SafeBehaviour other, int zOffset = 0) {
		SetZ(other.GetReferenceRenderer(), zOffset);
	}

	virtual public void SetZ(Renderer reference, int zOffset = 0) {
		SetZ(reference.sortingLayerID, reference.sortingOrder + zOffset);
	}

	public void SetZ(SortingGroup reference, int zOffset) {
		SetZ(reference.sortingLayerID, reference.sortingOrder + zOffset);
	}

	virtual public void SetZ(int sortingLayerID, int sortingOrder) {
		EnsureInitialized();

		gameObject.SetZ(sortingLayerID, sortingOrder);

		if (_sortingGroup != null) {
			_sortingGroup.SetZ(sortingLayerID, sortingOrder);
		} else if (_renderer != null) {
			_renderer.SetZ(sortingLayerID, sortingOrder);
		}
	}

	public SpriteRenderer GetSpriteRenderer() {
		EnsureInitialized();
		return _renderer;
	}

	virtual public Renderer GetReferenceRenderer() {
		return GetSpriteRenderer();
	}

	virtual public void SetMaterial(Material material) {
		if (_renderer != null) {
			_renderer.material = material;
		}
	}

	virtual public Material GetMaterial() {
		Material material = null;
		if (_renderer != null) {
			material = _renderer.material;
		}
		return material;
	}

	protected IEnumerator VibrateCoroutine(float duration, Vector2 distance, float period = DamageConstants.HitStopVibrationPeriod) {
		float remainingTime = duration;
		WaitForSeconds periodWait = new WaitForSeconds(period);
		while (remainingTime > 0) {
			// Each pass moves the object +d, then -2d, then +d, for a net shift of zero, while d
			// shrinks linearly. For example, a duration of 0.2 and a period of 0.05 give two
			// passes at full and half distance. The waits use scaled time.
			Vector2 currentDistance = distance * remainingTime / duration;
			SetPosition(GetPosition() + currentDistance);
			yield return periodWait;
			SetPosition(GetPosition() - 2 * currentDistance);
			yield return periodWait;
			SetPosition(GetPosition() + currentDistance);
			remainingTime -= period * 2;
		}
	}

	virtual public AttachableEnum GetAttachableType() {
		return AttachableEnum.None;
	}
	
	virtual public Vector2 GetAttachedOffset(AttachableBullet projectile) {
		// Returns the projectile's centre relative to this object's centre.
		return projectile.GetCenter() - this.GetCenter();
	}

	virtual public void SetGameObjectActive(bool active) {
		gameObject.SetActive(active);
	}

	virtual public bool IsActive() {
		return ObjectUtils.IsActive(this);
	}

	/// <summary>
	/// Only works on UI objects. Without a RectTransform it logs an error and leaves the object
	/// unchanged.
	/// </summary>
	public void SetAnchors(Vector2 anchorMin, Vector2 anchorMax, bool fitToAnchors = false, bool flipAnchors = false) {
		EnsureInitialized();

		if (_rectTransform != null) {
			_rectTransform.SetAnchors(anchorMin, anchorMax, fitToAnchors, flipAnchors);
		} else {
			Log.Err("SetAnchors called on gameObject without a rect transform: " + name);
		}
	}

	public void FlipAnchors(bool fitToAnchors = true) {
		EnsureInitialized();

		if (_rectTransform != null) {
			_rectTransform.FlipAnchors(fitToAnchors);
		} else {
			Log.Err("FlipAnchors called on gameObject without a rect transform: " + name);
		}
	}

	public void SetAnchor(Vector2 anchor, bool flipAnchors = false) {
		// A single anchor sets both min and max without fitting.
		SetAnchors(anchor, anchor, false, flipAnchors);
	}
}
