/*
 * Draws a fill bar by hiding the full bar behind an "empty" overlay that moves along x in
 * proportion to value / maxValue. It also reports the world position of the fill's tip. SetValue
 * refreshes the overlay only while the bar is active in the hierarchy, and OnEnable redraws it, so
 * a value set while hidden shows up when the bar reappears. The usable size is the rect size minus
 * the border, as captured in Initialize.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bar : BaseDisplay
{
    [Tooltip("Overlay that hides the full bar and slides left as it fills.")]
    public Image emptyBar;
    [Tooltip("How much inner space in pixels is lost due to the border of the bar.")]
    public Vector2 border;

    private Animator _animator;

    protected Vector2 _size;
    private float _value;
    /// <summary>
    /// Defaults to 1, so values can be given as fractions until SetMaxValue is called.
    /// </summary>
    private float _maxValue = 1;

    protected override void Initialize()
    {
        base.Initialize();

        _animator = GetComponent<Animator>(false);
        _size = _rectTransform.sizeDelta;
        _size -= border;
    }

    public void SetValue(float value)
    {
        _value = value;
        if (gameObject.activeInHierarchy)
            UpdateGUI();
    }

    public void SetMaxValue(float maxValue)
    {
        _maxValue = maxValue;
    }

    private void OnEnable()
    {
        UpdateGUI();
    }

    private void UpdateGUI()
    {
        bool isFull = IsFull();
        // At or above the maximum the overlay is hidden entirely rather than moved.
        emptyBar.SetGameObjectActive(!isFull);
        if (!isFull)
        {
            emptyBar.transform.localPosition = GetBarTipOffsetPixels(false);
        }
    }

    public bool IsFull()
    {
        return _value >= _maxValue;
    }

    public void AnimateAsFull(bool full)
    {
        _animator.SetBool(AnimatorConstants.Full, full);
    }

    public override Vector2 GetSize()
    {
        return _size;
    }

    public override float GetEdgeMarginX()
    {
        return 2f;
    }

    public Vector2 GetBarTipPosition()
    {
        // The pixel offset is converted to world units before it is added to the bar position.
        return GetPosition() + GetBarTipOffsetPixels(true) * SpaceConstants.UnitsPerPixel;
    }

    private Vector2 GetBarTipOffsetPixels(bool accountForPivot)
    {
        // With size (100, 10), pivot (0, 0.5) and a value of 0.3, the ratio is 0.3. Without the
        // pivot the offset is (30, 0). With the pivot it is ((0.3 − 0), (0 − 0.5 + 0.5)) × size =
        // (30, 0), measured from the pivot to mid-height.
        float ratio = _value / _maxValue;
        Vector2 offset = new Vector2(ratio, 0f);
        if (accountForPivot)
        {
            offset -= _rectTransform.pivot;
            // Adding 0.5 places the tip at the vertical middle of the bar, whatever the pivot's y
            // is.
            offset.y += 0.5f;
        }
        offset *= _size;
        return offset;
    }
}
