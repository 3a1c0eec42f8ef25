/*
 * Moves a layer in response to camera movement so that it scrolls at parallaxRatio times the
 * camera's speed. The layer's and the camera's starting positions are captured lazily on first
 * use, and every later offset is measured from them. Camera-move events and SetBasePosition both
 * funnel into UpdateParallax.
 */
using UnityEngine;

public class Parallax : SafeBehaviour {

	#region Attributes

	[Tooltip("Ratio of the scrolling speed of this layer compared to the camera.\n - Underground Cutaway: 1.1\n - Foreground: 1, 0.8\n - Midground: 0.7\n - Background: 0.5, 0.3, 0.2\n")]
	public float parallaxRatio = 1f;

	#endregion

	#region Inner Variables

	private CameraManager _camera;
	private Vector2 _basePosition;
	private Vector2 _baseCameraPosition;
	private bool _basePositionsInitialized;

	#endregion

	#region Unity Methods

	protected override void Initialize() {
		base.Initialize();

		_camera = Managers.Camera;
	}

	private void EnsureBasePositionsInitialized() {
		if (!_basePositionsInitialized) {
			EnsureInitialized();
			_camera.EnsureInitialized();

			_baseCameraPosition = _camera.transform.position;
			_basePosition = transform.position;

			_basePositionsInitialized = true;
		}
	}

	private void OnEnable() {
		Managers.Event.onCameraMove += OnCameraMove;
	}

	private void OnDisable() {
		// Unsubscribing is skipped while the scene is closing.
		if (!GameFlowManager.IsSceneClosing())
			Managers.Event.onCameraMove -= OnCameraMove;
	}

	#endregion

	#region Events

	public void OnCameraMove(Vector2 oldPosition, Vector2 newPosition) {
		UpdateParallax(newPosition);
	}

	#endregion

	#region Public Methods

	public void UpdateParallax(Vector2 newPosition) {
		EnsureBasePositionsInitialized();

		// For ratio 0.5 and a camera moved 4 units right, the layer moves 4 * 0.5 = 2 right and so
		// drifts 2 units left on screen, half the camera's motion. Ratio 1 keeps the layer fixed
		// at its base position.
		Vector2 parallaxOffset = newPosition - _baseCameraPosition;
		SetPosition(_basePosition - parallaxOffset * (parallaxRatio - 1));
	}

	public Vector2 GetBasePosition() {
		return _basePosition;
	}

	public void SetBasePosition(Vector2 position) {
		// Base positions are initialized before overwriting, so a later lazy capture can't replace
		// the new base position with transform.position.
		EnsureBasePositionsInitialized();

		_basePosition = position;
		UpdateParallax(_camera.GetPosition());
	}
	#endregion
}
