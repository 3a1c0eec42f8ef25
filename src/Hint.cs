/*
 * Keeps a coloured text label and a directional arrow beside a bounded target, and makes them
 * follow it every frame. Attach stores the target and direction, places the arrow and text
 * relative to the hint's current position, picks a random wobble phase and then calls
 * UpdatePosition. UpdatePosition runs from Update and from Show. It hides both parts while the
 * target is inactive or the hint is hidden. Otherwise it moves the hint to a point on the target's
 * bounds that suits the arrow, plus a triangle-wave wobble along the arrow axis.
 */
using UnityEngine;
using UnityEngine.UI;
using Utils.Components;
using Utils.Data;
using Utils.General;
using EvreriaXnaUnity;

public class Hint : PoolObject
{
    [Tooltip("Text component.")]
    public Text text;
    [Tooltip("Hint arrow component.")]
    public HintArrow arrow;
    [Tooltip("Separation between the arrow and what it points at.")]
    public float arrowDistance = 15;
    [Tooltip("Separation between the text and the arrow.")]
    public float textDistance = 10;
    [Tooltip("Text character size; needed for positioning the text when the arrow is horizontal.")]
    public float textSize = 8;
    [Tooltip("Distance that the hint wobbles back and forth.")]
    public float wobbleAmplitude = 0.5f;
    [Tooltip("Duration of a whole wobble period.")]
    public float wobblePeriod = 0.8f;
    /// <summary>
    /// The target being pointed at; a null target makes UpdatePosition remove the hint.
    /// </summary>
    private IBounded _pointAt;
    private float _wobbleOffset;
    private Direction _arrowDirection;
    private Vector2 _directionVector;
    private bool _pointAtCenter;
    private bool _show = true;
    private bool _wobble = true;

    /// <summary>
    /// The arrow and text are placed by stepping back from the current position against the arrow
    /// direction. For example, with a direction vector of (1,0), arrowDistance 15, textDistance 10,
    /// text "Jump" and textSize 8, the arrow lands at x-15 and the text at x-25-16 = x-41.
    /// </summary>
    public void Attach(IBounded pointAt, string hintText, Direction arrowDirection, Color color, bool pointAtCenter = false)
    {
        text.text = hintText;
        _pointAt = pointAt;
        _pointAtCenter = pointAtCenter;
        _arrowDirection = arrowDirection;
        _directionVector = arrowDirection.EnumToUnaryVector();
        arrow.SetDirection(arrowDirection);

        Vector2 pos = transform.position;
        pos -= _directionVector * arrowDistance;
        arrow.SetPosition(pos);

        pos -= _directionVector * textDistance;
        switch (arrowDirection)
        {
            case Direction.Up:
            case Direction.Down:
                break;
            default:
                // Horizontal arrows also move the text back by half its estimated width, counted
                // as textSize per character, so the text clears the arrow instead of being centred
                // on it. The sign of the x component picks the side.
                pos -= textSize * 0.5f * hintText.Length * Vector2.right * _directionVector.x.Sign();
                break;
        }
        text.SetPosition(pos);

        // A random phase between 0 and wobblePeriod keeps hints attached together from wobbling in
        // step.
        _wobbleOffset = RandomUtils.Range(0, wobblePeriod);
        SetColor(color);
        UpdatePosition();
    }

    public void Show(bool show)
    {
        // Only a real change of the flag triggers an immediate reposition.
        if (_show != show)
        {
            _show = show;
            UpdatePosition();
        }
    }

    public void Update()
    {
        UpdatePosition();
    }

    private void UpdatePosition()
    {
        // A target that has become null removes the hint from its pool, with the dependency
        // reason.
        if (_pointAt.IsNull())
        {
            Remove(RemoveReasonEnum.Dependency);
        }
        bool show = _pointAt.IsActive() && _show;
        text.SetGameObjectActive(show);
        arrow.SetGameObjectActive(show);
        if (show)
        {
            Vector2 pos = GetPointAtPosition();
            if (_wobble)
            {
                // The wave value minus 0.5, scaled by wobbleAmplitude, shifts the hint back and
                // forth along the arrow axis. The per-hint phase from Attach moves where each hint
                // is in the period.
                pos -= _directionVector * wobbleAmplitude * (MathUtils.TriangleWave(Time.time + _wobbleOffset, wobblePeriod) - 0.5f);
            }
            SetPosition(pos);
        }
    }

    public IBounded GetPointAt()
    {
        return _pointAt;
    }

    /// <summary>
    /// Picks the bounds point the arrow should touch: the side facing the arrow. An Up arrow
    /// targets the bottom edge, Back the right edge, and diagonals a corner, with min being
    /// bottom-left and max top-right. pointAtCenter, or any other direction, uses the centre.
    /// </summary>
    public Vector3 GetPointAtPosition()
    {
        Vector3 ret;
        if (_pointAtCenter)
        {
            ret = (Vector3)_pointAt.GetCenter();
        }
        else
        {
            Bounds bounds = _pointAt.GetBounds();
            switch (_arrowDirection)
            {
                case Direction.Up:
                    ret = bounds.Bottom();
                    break;
                case Direction.Down:
                    ret = bounds.Top();
                    break;
                case Direction.Back:
                    ret = bounds.Right();
                    break;
                case Direction.Forward:
                    ret = bounds.Left();
                    break;
                case Direction.UpForward:
                    ret = bounds.min;
                    break;
                case Direction.UpBack:
                    ret = bounds.BottomRight();
                    break;
                case Direction.DownBack:
                    ret = bounds.max;
                    break;
                case Direction.DownForward:
                    ret = bounds.TopLeft();
                    break;
                default:
                    ret = bounds.center;
                    break;
            }
        }
        return ret;
    }

    public void SetColor(Color color)
    {
        text.color = color;
        arrow.GetImage().color = color;
    }

    /// <summary>
    /// Only the Image is toggled, not the arrow object, so UpdatePosition reactivating the object
    /// does not bring a hidden arrow back.
    /// </summary>
    public void SetShowArrow(bool show)
    {
        arrow.GetImage().enabled = show;
    }

    public void SetWobble(bool wobble)
    {
        _wobble = wobble;
    }
}
