/*
 * Keeps the orthographic game camera sized to whole-number pixel multiples of the screen
 * resolution and positioned within the current scene. Initialize computes the multipliers and the
 * orthographic size. UpdateCameraBounds turns these into a view rectangle, three invisible walls
 * just outside it, and a tracking rectangle; CapCameraPosition clamps positions into that tracking
 * rectangle. SetCameraPosition stores the capped logical position and raises a camera-move event,
 * while UpdatePosition writes that position plus a random screen-shake offset to the transform.
 * Shake amounts decay each frame in Update, and the class also drives the CRT post-processing
 * material and switching to a 3D debug camera.
 */
using UnityEngine;

public class CameraManager
	: BaseManager
{
	[Tooltip( "The camera itself." )]
	public Camera mainCamera;
	[Tooltip( "Camera for 3D debugging." )]
	public Camera camera3d;
	[Tooltip( "The material that applies blur and brightness to the rendered scene." )]
	public Material blurBrightnessMaterial;

	[Tooltip( "Physical limit that prevents the players from exiting the camera view." )]
	public BoxCollider2D invisibleWallPrefab;

	[Tooltip( "For debug purposes. Have the camera move freely through stage walls, which in turn allows the player to step out of bounds." )]
	public bool ignoreStageWalls;
	[Tooltip( "For debug purposes. Have the camera move freely through the stage ceiling, which in turn allows the player to fly out of bounds." )]
	public bool ignoreStageCeiling;

	private CanvasManager _canvasManager;
	private EventManager _eventManager;
	private BaseSceneManager _sceneManager;
	private DebugManager _debugManager;

	private PostProcessing _postProcessing;
	private Material _postProcessingMaterial;
	private float _scanlinesBrightness;

	private bool _movingCamera;
	private CameraTracking _tracking;

	/// <summary>
	/// The factor is the player's screen-shake preference and scales every request; at zero,
	/// ScreenShake and MenuScreenShake ignore all requests. The gameplay shake only decays while
	/// time runs, but the menu shake decays even while paused.
	/// </summary>
	private float _screenShakeFactor;
	private float _screenShake;
	private float _menuScreenShake;

	/// <summary>
	/// World units added above the top of the view, on top of the ceiling collider's own
	/// half-height, so the ceiling sits clear of the visible area.
	/// </summary>
	private const float ExtraCeilingPadding = 2f;

	/// <summary>
	/// _cameraPosition is the capped logical position without shake, while the transform holds it
	/// plus the shake offset. _cameraTrackingBounds is the region the camera centre may occupy, not
	/// the area it sees.
	/// </summary>
	private Vector2 _cameraPosition;
	private Bounds _cameraBounds;
	private Bounds _cameraTrackingBounds;

	private int _worldMultiplier;
	private int _guiMultiplier;
	private float _orthoSize;

	private BoxCollider2D _leftWall,
	                      _rightWall,
	                      _ceiling;

	private bool _use3DCamera;

	private const float MaxScreenShakeDistance = 20f;

	protected override void Initialize()
	{
		base.Initialize();

		_canvasManager = Managers.Canvas;
		_eventManager = Managers.Event;
		_debugManager = Managers.Debug;
		_sceneManager = Managers.GetManager<BaseSceneManager>( false );

		_tracking = GetComponent<CameraTracking>( false );

		_postProcessing = mainCamera.GetComponent<PostProcessing>();
		// A copy of the assigned material, so SetFloat in UpdatePostProcessing changes this
		// instance and not the material asset itself.
		_postProcessingMaterial = new Material( blurBrightnessMaterial );

		// The walls must exist and _movingCamera must be set before UpdateOrthoSize runs, because
		// UpdateCameraBounds repositions the walls and picks the tracking mode.
		_leftWall = Instantiate( invisibleWallPrefab, transform );
		_rightWall = Instantiate( invisibleWallPrefab, transform );
		_ceiling = Instantiate( invisibleWallPrefab, transform );

		// Scenes that report bounds get a camera that moves within them; otherwise the camera is
		// pinned to a single point in UpdateCameraBounds.
		_movingCamera = _sceneManager != null && _sceneManager.HasSceneBounds();

		// Every resolution change recomputes the multipliers, ortho size, walls and tracking
		// bounds.
		_eventManager.onResolutionChanged += x => UpdateOrthoSize();

		SetMainCamera();
		UpdateOrthoSize();
		UpdateScreenShakeFactor();
		// GetInitialCameraPosition reads the tracking bounds that UpdateOrthoSize just computed,
		// so this step has to come last.
		SetCameraPosition( GetInitialCameraPosition() );
	}

	public Vector2 GetInitialCameraPosition()
	{
		Vector2 position;
		if ( _movingCamera )
		{
			// The scene's anchor picks where inside the tracking bounds the camera starts. Without
			// scene bounds the tracking bounds are a single point, so their centre is the only
			// valid start.
			var anchor = _sceneManager.GetScene().cameraAnchor;
			position = MathUtils.Lerp( _cameraTrackingBounds.min, _cameraTrackingBounds.max, anchor );
		}
		else
		{
			position = _cameraTrackingBounds.center;
		}
		return position;
	}

	public void Lock()
	{
		if ( _tracking != null )
		{
			_tracking.SetTrackingMode( CameraTrackingModeEnum.Stop );
		}
		else
		{
			Log.Err( "Player tracking component not found (menu scene?), can't lock camera." );
		}
	}

	private void UpdateOrthoSize()
	{
		CalculateMultipliers();

		mainCamera.orthographicSize = _orthoSize;
		_canvasManager.SetMultiplier( _guiMultiplier );
		UpdateCameraBounds();

		Log.Debug( "New resolution = " + SystemUtils.GetResolution() + "\n" +
		                 "World Multiplier = " + _worldMultiplier + "\n" +
		                 "GUI Multiplier = " + _guiMultiplier + "\n" +
		                 "Camera bounds = " + _cameraBounds + "\n" +
		                 "OrthoSize = " + _orthoSize );
	}

	private void CalculateMultipliers()
	{
		// Get game area given the resolution and how much should fit in it.
		Vector2 gameArea = SpaceConstants.NativeResolution * SpaceConstants.UnitsPerPixel * 0.5f;

		// Game area in pixels. Divide by 2 to make game area equal to a quadrant of the resolution.
		Vector2 gameAreaPixels = ( 0.5f * SystemUtils.GetResolution() ) / gameArea;

		// The smaller axis ratio sets the scale so the native area fits on both axes. Rounding is
		// then clamped to at least 1, so very small windows use a 1x multiplier instead of 0, and
		// the world and GUI multipliers come out equal.
		float multiplier = Mathf.Min( gameAreaPixels.x, gameAreaPixels.y ) / SpaceConstants.PixelsPerUnit;

		// Calculate the optimal world multiplier given how much we want to fit.
		_worldMultiplier = Mathf.RoundToInt( multiplier );
		_guiMultiplier = Mathf.RoundToInt( multiplier );
		_worldMultiplier = Mathf.Max( 1, _worldMultiplier );
		_guiMultiplier = Mathf.Max( 1, _guiMultiplier );

		// Calculate the new ortho size based on the world multiplier.
		int worldPixelsOnScreen = SpaceConstants.PixelsPerUnit * _worldMultiplier;
		// Screen.height and worldPixelsOnScreen are both ints, so the division truncates before
		// halving. For example, a height of 1080 with 64 screen pixels per unit gives 16, so the
		// ortho size is 8; the result is always a multiple of 0.5.
		_orthoSize = ( Screen.height / worldPixelsOnScreen ) * 0.5f;

		UpdateCameraBounds();
	}

	/// <summary>
	/// Update the bounds of the camera.
	/// </summary>
	private void UpdateCameraBounds()
	{
		// World size of the screen at the current multiplier.
		Vector3 cameraSize = ( SystemUtils.GetResolution() * SpaceConstants.UnitsPerPixel ) / _worldMultiplier;
		// An unbounded depth makes Contains, as used by IsOnScreen, depend only on x and y.
		cameraSize.z = float.MaxValue;

		// The bounds are centred on the logical, unshaken position; GetCameraBounds later
		// recentres them on the transform.
		_cameraBounds = new Bounds( GetCameraPosition(), cameraSize );

		// Update the position of side walls so they are a fixed distance from the camera's view.
		_leftWall.SetPosition( new Vector2( _cameraBounds.min.x - _leftWall.bounds.extents.x, _cameraBounds.center.y ) );
		_rightWall.SetPosition( new Vector2( _cameraBounds.max.x + _rightWall.bounds.extents.x, _cameraBounds.center.y ) );
		_ceiling.SetPosition( new Vector2( _cameraBounds.center.x, _cameraBounds.max.y + _ceiling.bounds.extents.y + ExtraCeilingPadding ) );

		if ( _movingCamera )
		{
			_cameraTrackingBounds = _sceneManager.GetSceneBounds();
			// Bounds.Expand grows the size by the given amount, so a negative view size shrinks
			// the scene by half the view on each side. Any camera centre inside the result
			// therefore keeps the whole view inside the scene.
			_cameraTrackingBounds.Expand( -(Vector2)_cameraBounds.size );
			_cameraTrackingBounds.size = _cameraTrackingBounds.size.EnsurePositive();
		}
		else
		{
			// Without scene bounds the tracking bounds collapse to a point at x 0 with the bottom
			// of the view at y 0. CapCameraPosition then pins the camera there unless a debug flag
			// frees an axis.
			var center = new Vector2( 0f, _cameraBounds.extents.y );
			_cameraTrackingBounds = new Bounds( center, Vector2.zero );
		}

		// Re-caps the stored position against the new bounds; the camera moves and OnCameraMove
		// fires only if the capped position differs.
		SetCameraPosition( _cameraPosition );
	}

	private void Update()
	{
		// Once both shakes are zero the transform is left as last written, so no per-frame work
		// happens.
		if ( GetCurrentScreenShake() > 0 )
		{
			UpdatePosition();
			DampScreenShake();
		}
	}

	private float GetCurrentScreenShake()
	{
		float currentScreenShake = _menuScreenShake;
		if ( Time.timeScale > 0 )
		{
			// Only apply screen shake if the game is not paused.
			currentScreenShake += _screenShake;
		}
		return currentScreenShake;
	}

	private void DampScreenShake()
	{
		// Damping is multiplicative, so each shake decays geometrically and is cut to zero once it
		// falls below MinScreenShake. The gameplay shake stays frozen while Time.timeScale is 0.
		_menuScreenShake *= ScreenShakeConstants.ScreenShakeDampingFactor;
		if ( _menuScreenShake < ScreenShakeConstants.MinScreenShake )
		{
			_menuScreenShake = 0;
		}
		if ( Time.timeScale > 0 )
		{
			// Only apply screen shake if the game is not paused.
			_screenShake *= ScreenShakeConstants.ScreenShakeDampingFactor;
			if ( _screenShake < ScreenShakeConstants.MinScreenShake )
			{
				_screenShake = 0;
			}
		}
	}

	public Bounds GetCameraBounds()
	{
		EnsureInitialized();

		// Update the bounds position.
		_cameraBounds.center = (Vector2)transform.position;

		return _cameraBounds;
	}
	public CameraTracking GetTracking()
	{
		return _tracking;
	}

	public void JumpToTarget()
	{
		_tracking.JumpToTarget();
	}

	public void SetCameraPosition( Vector2 position )
	{
		EnsureInitialized();
		position = CapCameraPosition( position );
		// The capped value is what gets compared, so a request outside the tracking bounds that
		// caps to the current position causes no move and no event.
		if ( _cameraPosition != position )
		{
			var lastPosition = _cameraPosition;
			_cameraPosition = position;
			UpdatePosition();
			_eventManager.OnCameraMove( lastPosition, position );
		}
	}
	public override void SetPosition( Vector2 position )
	{
		// Only UpdatePosition writes the camera's transform; this override blocks the base
		// SetPosition and just logs.
		Log.Err( "CameraManager.SetPosition called. Did you intend to call SetCameraPosition?" );
	}

	private void UpdatePosition()
	{
		var pos = _cameraPosition;

		// Offset with screen shake.
		pos += GetCurrentScreenShake() * RandomUtils.Noise( ScreenShakeConstants.MaxScreenShakeDistance );

		gameObject.SetPosition( CapCameraPosition( pos ) );
	}

	/// <summary>
	/// Cap the position so it does not show empty space disconnected from the scene.
	/// </summary>
	public Vector2 CapCameraPosition( Vector2 position )
	{
		var pos = position;
		if ( !ignoreStageWalls )
		{
			pos.x = position.x.Cap( _cameraTrackingBounds.min.x, _cameraTrackingBounds.max.x );
		}
		// The floor always applies; only the walls and the ceiling have debug overrides.
		pos.y = Mathf.Max( pos.y, _cameraTrackingBounds.min.y );
		if ( !ignoreStageCeiling )
		{
			pos.y = Mathf.Min( pos.y, _cameraTrackingBounds.max.y );
		}
		return pos;
	}

	public Vector2 GetCameraPosition()
	{
		return _cameraPosition;
	}

	/// <summary>
	/// Checks if a physical object is within camera bounds.
	/// </summary>
	public bool IsOnScreen( PhysicalObject obj )
	{
		// Ignore on screen checks through debugging menu flag.
		if ( _debugManager.GetFlag( DebugFlagEnum.SkipOnScreenChecks ) )
		{
			return true;
		}

		return GetCameraBounds().Contains( obj.GetCenter() );
	}

	public void SetScanlinesBrightness( float brightness )
	{
		EnsureInitialized();
		_scanlinesBrightness = brightness;
		UpdatePostProcessing();
	}

	private void UpdatePostProcessing()
	{
		// Off detaches the material, and Full and BlurOnly both use the copied material with the
		// stored brightness. Any other mode leaves the current material in place.
		var crtMode = Managers.Preferences.GetCRTMode();
		switch ( crtMode )
		{
			case CRTModeEnum.Off:
				_postProcessing.material = null;
				return;

			case CRTModeEnum.Full:
			case CRTModeEnum.BlurOnly:
				_postProcessingMaterial.SetFloat( "_Brightness", _scanlinesBrightness );
				_postProcessing.material = _postProcessingMaterial;
				break;
		}
	}

	public void ScreenShake( float amount, Vector2 position )
	{
		if ( _screenShakeFactor > 0 )
		{
			amount *= GetCameraBounds().GetDistanceMultiplier( position, MaxScreenShakeDistance );
			amount *= _screenShakeFactor;
			// Shakes don't stack: a new request replaces the current gameplay shake only if it is
			// stronger after distance and preference scaling.
			if ( amount > _screenShake )
			{
				_screenShake = amount;
				UpdatePosition();
			}
		}
	}

	public void MenuScreenShake( float amount )
	{
		if ( _screenShakeFactor > 0 )
		{
			amount *= _screenShakeFactor;
			if ( amount > _menuScreenShake )
			{
				_menuScreenShake = amount;
				UpdatePosition();
			}
		}
	}

	public void UpdateScreenShakeFactor()
	{
		_screenShakeFactor = Managers.Preferences.GetScreenShake();
	}

	public void Toggle3DCamera()
	{
		_use3DCamera = !_use3DCamera;
		SetMainCamera();
	}

	private void SetMainCamera()
	{
		// Exactly one of the two cameras is active at a time, and the canvas is pointed at that
		// one.
		mainCamera.gameObject.SetActive( !_use3DCamera );
		camera3d.gameObject.SetActive( _use3DCamera );

		_canvasManager.SetMainCamera( _use3DCamera ? camera3d : mainCamera );
	}
}
