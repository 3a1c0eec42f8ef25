/*
 * Keeps the camera's world-space view in step with the pixel-perfect camera's pixel ratio, keeps
 * the side walls and ceiling at the view edges, and sets the starting camera position. Initialize
 * computes the view bounds, shrinks the scene bounds by the view size to get the range the camera
 * centre may take, and places the camera in that range by the scene's anchor. Update recomputes
 * the view when the ratio changes, and GetCameraBounds re-centres the stored bounds on the current
 * transform position.
 */
using UnityEngine;
using UnityEngine.U2D;

public class PixelPerfectCameraManager : BaseManager
{
    [Tooltip("The camera itself.")]
    public Camera mainCamera;

    [Tooltip("Physical limit that prevents the players from exiting the camera view's left side.")]
    public BoxCollider2D leftWall;

    [Tooltip("Physical limit that prevents the players from exiting the camera view's right side.")]
    public BoxCollider2D rightWall;

    [Tooltip("Physical limit that prevents the players from exiting the camera view's top side.")]
    public BoxCollider2D ceiling;

    private int _pixelRatio = 1;
    private PixelPerfectCamera _pixelPerfectCamera;
    private CanvasManager _canvasManager;
    private BaseSceneManager _sceneManager;
    private CameraTracking _tracking;
    private Bounds _cameraBounds, _cameraTrackingBounds;
    
    
    protected override void Initialize()
    {
        base.Initialize();
        _sceneManager = Managers.GetManager<BaseSceneManager>();
        _canvasManager = Managers.GetManager<CanvasManager>();
        _tracking = this.GetComponent<CameraTracking>(false);
        _pixelPerfectCamera = mainCamera.GetComponent<PixelPerfectCamera>();
        // Must run before the positioning below, which reads _cameraBounds' size.
        OnPixelRatioChanged();

        // Calculate where the camera should be and go there after 1 frame. Allow for updating position of scene map in Awake
        Vector2 cameraPosition;
        if (_sceneManager != null && _sceneManager.HasSceneBounds())
        {
            _cameraTrackingBounds = _sceneManager.GetSceneBounds();
            // Shrinking by the full view size leaves the area the camera centre may occupy while
            // the view stays inside the scene; e.g. a 40-wide scene with a 20-wide view leaves 20.
            _cameraTrackingBounds.Expand(-(Vector2)_cameraBounds.size);

            Vector2 anchor = _sceneManager.GetScene().cameraAnchor;
            cameraPosition = _cameraTrackingBounds.center;
            // An anchor of 0 puts the camera at the low edge of the tracking area, 0.5 at its
            // centre and 1 at its high edge, and the result is then capped inside it.
            cameraPosition += new Vector2(
                (anchor.x - 0.5f) * (_cameraTrackingBounds.extents.x * 2f),
                (anchor.y - 0.5f) * (_cameraTrackingBounds.extents.y * 2f));
            cameraPosition = cameraPosition.Cap(_cameraTrackingBounds);
        }
        else // Same thing but for the menu scene
        {
            // Without scene bounds, the view's bottom edge sits at y 0, and the tracking bounds
            // shrink to that single point.
            cameraPosition = new Vector2(0, _cameraBounds.extents.y);
            _cameraTrackingBounds = new Bounds(cameraPosition, Vector2.zero);
        }
        SetPosition(cameraPosition);
    }

    public void Lock()
    {
        if(_tracking != null)
        {
            _tracking.SetTrackingMode(CameraTrackingModeEnum.Stop);
        }
        else
        {
            Log.Err("Player tracking component not found (menu scene?), can't lock camera.");
        }
    }


    private void OnPixelRatioChanged()
    {
        _pixelRatio = _pixelPerfectCamera.pixelRatio;
        var resolution = SystemUtils.GetResolution();
        // View size is resolution times units per pixel divided by the ratio, so doubling the
        // ratio halves the visible area. Setting z to MaxValue keeps depth from affecting Contains
        // checks.
        Vector3 size = SpaceConstants.UnitsPerPixel * resolution / (float) _pixelRatio;
        size.z = float.MaxValue;
        _cameraBounds = new Bounds(Vector3.zero, size);
        
        if (leftWall != null)
        {
            // Each wall is offset by half its own size so that its inner face lines up with the
            // view edge.
            leftWall.SetPosition(new Vector2(_cameraBounds.min.x - leftWall.bounds.extents.x, _cameraBounds.center.y));
        }
        if (rightWall != null)
        {
            rightWall.SetPosition(new Vector2(_cameraBounds.max.x + rightWall.bounds.extents.x, _cameraBounds.center.y));
        }
        if (ceiling != null)
        {
            ceiling.SetPosition(new Vector2(_cameraBounds.center.x, _cameraBounds.max.y + ceiling.bounds.extents.y));
        }

        _canvasManager.SetMultiplier(_pixelRatio);
        Log.Debug("Resolution = " + resolution
            + "\nMultiplier = " + _pixelRatio
            + "\nCamera bounds = " + _cameraBounds
            + "\nOrthoSize = " + mainCamera.orthographicSize);
    }

    void Update()
    {
        if (_pixelRatio != _pixelPerfectCamera.pixelRatio)
        {
            OnPixelRatioChanged();
        }
    }

    


    public Bounds GetCameraBounds()
    {
        EnsureInitialized();
        // Bounds is a struct, so the caller gets a copy centred on the camera's current position.
        _cameraBounds.center = (Vector2) transform.position;
        return _cameraBounds;
    }

    public Bounds GetCameraTrackingBounds()
    {
        EnsureInitialized();
        return _cameraTrackingBounds;
    }

    public CameraTracking GetTracking()
    {
        return _tracking;
    }

    public void JumpToTarget()
    {
        _tracking.JumpToTarget();
    }

    public void SetCameraPosition(Vector2 position)
    {
        // The event receives the old and new positions before the move is applied.
        Managers.Event.OnCameraMove(GetPosition(), position);
        SetPosition(position);
    }
}
