/*
 * Movement action that sends an AI actor to a fixed height near the left or right camera edge,
 * advancing the side on each target request according to progression.
 */
using UnityEngine;

public class ScreenEdgeMovementAction : BaseMovementAction
{
	public SideEnum startingSide;
    public SideProgressionEnum progression;
    public float targetY = 4;
	public float edgeMargin = 2;

    private CameraManager _cameraManager;
	private bool _right;

    private const float MaxArrivalHorizontalSpeed = 0.1f;

    protected override void Initialize()
    {
		base.Initialize();
		_cameraManager = Managers.Camera; 	
		_right = startingSide.InitializeSide(progression);
    }

    protected override Vector2 GetTargetPosition()
    {
		_right = _right.SelectNextSide(progression, transform);
        var cameraBounds = _cameraManager.GetCameraBounds();
		// For example, camera x from -10 to 10 with edgeMargin 2 gives x 8 on the right and -8 on
		// the left.
		return new Vector2(_right ? cameraBounds.max.x - edgeMargin : cameraBounds.min.x + edgeMargin, targetY);
    }

	protected override bool HasArrived()
	{
		return Mathf.Abs(_aiTargeting.GetDistanceToTargetPosition().x) <= 0.8f && Mathf.Abs(_entity.GetVelocity().x) < MaxArrivalHorizontalSpeed;
	}
}
