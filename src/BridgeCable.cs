/*
 * A bridge cable that plays its death animation when snapped. It snaps either directly or when its
 * section's stability, at its distance and side, drops below snapStability.
 */
using UnityEngine;

public class BridgeCable : SafeBehaviour 
{
    public float distanceToPillars;
    public float snapStability = .5f;

    private Animator _animator;
    private BridgeSection _bridgeSection;
    private bool _isRight;

    #region Initialization

    protected override void Initialize()
    {
        base.Initialize();

        _animator = GetComponent<Animator>();
    }

    #endregion

    public void Init(BridgeSection bridgeSection, bool isRight)
    {
        _bridgeSection = bridgeSection;
        _isRight = isRight;
    }

    public void UpdateStability()
    {
        // With the default 0.5, a stability of 0.45 snaps it. This is not guarded, so later
        // updates trigger it again.
        if (_bridgeSection.GetStability(distanceToPillars, _isRight) < snapStability)
        {
            Snap();
        }
    }

    public void Snap()
    {
        _animator.SetTrigger(AnimatorConstants.Death);
    }
}
