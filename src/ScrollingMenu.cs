using UnityEngine.UI;
using UnityEngine;

using static NumberExtensions;

/// <summary>
/// Implementation of the SubMenu interface for menus that have scrollable content.
///
/// The idea is that whatever options need scrolling are put as children of a container, which's height should be
/// fit to accomodate all the children. Said container should then be put as a child object of a Mask component.
///
/// On startup, the proper scrolling area will be calculated based on the height of the children of the scrolling pane
/// and the height of the corresponding mask.
/// </summary>
public abstract class ScrollingMenu : SubMenu {

    /// <summary>
    /// Each frame covers 10% of the remaining distance. When a step would be under 0.1 units, the
    /// pane snaps to the target, so scrolling always ends on it.
    /// </summary>
    private const float ScrollSpeedRatio = 0.1f;
    private const float MinScroll = 0.1f;

    /// <summary>
    /// GameObject to be scrolled. Should be a child of the mask, but the mask cannot be the object itself.
    /// </summary>
    public GameObject scrollablePane;

    /// <summary>
    /// Top and bottom margins of the option window. For best results, this should be equal to the options margin in
    /// the corresponding vertical path.
    /// </summary>
    public float topYMargin;
    public float bottomYMargin;

    private float _minY;
    private float _maxY;

    /// <summary>
    /// Y position to scroll to. We write it in the local transform to have the shifted value match the selected option
    /// when this value is 0.
    /// </summary>
    private float _targetY;

    protected override void Update() {
        base.Update();

        float scrollY = GetScrollY();

        if (_targetY != scrollY) {
            // Lerp from current scroll to target scroll and go there by a bit
            float delta = (_targetY - scrollY) * ScrollSpeedRatio;
            if (Mathf.Abs(delta) < MinScroll) {
                scrollY = _targetY;
            } else {
                scrollY = scrollY + delta;
            }
            SetScrollY(scrollY);
        }
    }

    protected override void ChildOptionToMenu(BaseMenuOption option) {
        option.transform.SetParent(scrollablePane.transform, false);
    }

    protected override void PositionOptions() {
        base.PositionOptions();

        // These start at opposite int extremes so that the first non-null option sets both bounds.
        // If every option is null, the bounds stay inverted.
        _minY = int.MaxValue;
        _maxY = int.MinValue;

        // Find min and max extent of the option children
        for (int i = 0; i < _options.Count; i++) {
            if (_options[i] != null) {
                // Local Y is negated so that larger values mean further down. This matches the
                // sign used by _targetY.
                _minY = Mathf.Min(_minY, -_options[i].transform.localPosition.y);
                _maxY = Mathf.Max(_maxY, -_options[i].transform.localPosition.y);
            }
        }

        // Get dimensions of the mask
        Rect maskRect = GetComponentInChildren<Mask>().GetComponent<RectTransform>().rect;

        // Adjust min and max based on mask dimensions
        _minY += maskRect.height / 2f - topYMargin;
        // The bounds shrink by half the mask height minus the margins. This stops the pane from
        // scrolling past the first or last option.
        _maxY -= maskRect.height / 2f - bottomYMargin;

        // Recalculate scroll target
        RecalculateTargetY();
        // The pane jumps straight to the target here. Only later selection changes are animated by
        // Update.
        SetScrollY(_targetY);
    }

    private float GetScrollY() {
        return scrollablePane.transform.localPosition.y;
    }

    private void SetScrollY(float positionY) {
        Vector3 localPosition = scrollablePane.transform.localPosition;
        localPosition.y = positionY;
        scrollablePane.transform.localPosition = localPosition;
    }

    protected override void ResetSelection() {
        base.ResetSelection();

        SetScrollY(_targetY);
    }

    public override void SelectItem(int position) {
        base.SelectItem(position);

        RecalculateTargetY();
    }

    private void RecalculateTargetY() {
        BaseMenuOption option = GetSelectedItem();
        if (option != null) {
            _targetY = -option.transform.localPosition.y;
            // The selected option is centred, but clamped so that options near either end don't
            // scroll out of the pane.
            _targetY = _targetY.Cap(_minY, _maxY);
        } else {
            // With no selection, or a null slot selected, the pane returns to its unshifted
            // position.
            _targetY = 0;
        }
    }
}
