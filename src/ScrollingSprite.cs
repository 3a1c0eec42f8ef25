/*
 * Scrolls a sprite by accumulating an offset from scrollVelocity, wrapped per tile size, on top of
 * a base position. When a Parallax is present, the result becomes the parallax base position so
 * parallax still applies; otherwise the position is set directly. GetPosition returns the
 * unscrolled base.
 */
using UnityEngine;

public class ScrollingSprite : SafeBehaviour {

	public Vector2 scrollVelocity;
	public Vector2 tileSize;

	private Vector2 _basePosition;
	private Vector2 _baseParallaxPosition;
	private Vector2 _offset;

	private Parallax _parallax;
	private bool _hasParallax;

	protected override void Initialize() {
		base.Initialize();

		_parallax = GetComponent<Parallax>(false);

		_hasParallax = _parallax != null;
		if (_hasParallax) {
			// The parallax base is captured once here and added to every computed position.
			_baseParallaxPosition = _parallax.GetBasePosition();
		}
	}

	private void Update() {
			UpdateOffset();
			UpdatePosition();
		}

	public override void SetPosition(Vector2 position) {
		EnsureInitialized();

		// SetPosition stores only the base, and the scroll offset keeps being applied on top.
		_basePosition = position;
		UpdatePosition();
	}

	private void UpdatePosition() {
		Vector2 newPosition = _basePosition + _baseParallaxPosition + _offset;

		if (_hasParallax) {
			_parallax.SetBasePosition(newPosition);
		} else {
			base.SetPosition(newPosition);
		}
	}
	public override Vector2 GetPosition() {
		return _basePosition;
	}

	private void UpdateOffset() {
		_offset += scrollVelocity * Time.deltaTime;

		// A zero tile size on an axis leaves that axis unwrapped.
		if (tileSize.x != 0)
			_offset.x = _offset.x.Loop(tileSize.x);
		if (tileSize.y != 0)
			_offset.y = _offset.y.Loop(tileSize.y);
	}
}
