/*
 * An indicator at the screen edge for an offscreen objective, made of its icon and an arrow
 * pointing toward it. The target offset is projected onto a square edge and turned into anchors,
 * placing the indicator on the screen border. The icon is pulled inward from the arrow by a
 * distance based on the icon's size. OnPop puts anchors, position and scale back to the centre,
 * since instances are reused from a pool.
 */
using UnityEngine;
using UnityEngine.UI;
using Utils.Components;
using Utils.General;
using EvreriaXnaUnity;

public class OffscreenIndicator : PoolObject
{
    private const float ConstantIconArrowDistance = 5;
    private const float IconArrowDistanceFactor = 9f; // How much of the scale of the icon gets added to the distance between the icon and the arrow
    public Image icon;
    public Image arrow;
    private ObjectiveManager _objectiveManager;
    private RectTransform _rect;
    private Animator _arrowAnimator;
    private float _iconArrowDistance;

    protected override void Initialize()
    {
        base.Initialize();
        _objectiveManager = Managers.Objective;
        _rect = GetComponent<RectTransform>();
        _arrowAnimator = arrow.GetComponent<Animator>();
    }

    public override void OnPop(bool isNew)
    {
        base.OnPop(isNew);
        _rect.anchorMax = _rect.anchorMin = new Vector2(0.5f, 0.5f);
        _rect.localPosition = Vector2.zero;
        _rect.ResetScale();
    }

    public void SetObjective(IObjective objective, Vector2 position, float aspectRatio)
    {
        _objectiveManager.InitializeObjectiveIcon(icon, objective);
        // The icon sits 5 plus 9 times the sprite's half-diagonal away from the arrow.
        _iconArrowDistance = ConstantIconArrowDistance + IconArrowDistanceFactor * (icon.sprite.bounds.extents.magnitude);

        UpdateObjective(position, aspectRatio);
    }

    public void UpdateObjective(Vector2 position, float aspectRatio)
    {
        // Dividing by the larger absolute component puts the point on the edge of a square from -1
        // to 1. An offset of (8, 2) becomes (1, 0.25).
        Vector2 normalized = position;
        float maxComponent = Mathf.Max(Mathf.Abs(normalized.x), Mathf.Abs(normalized.y));
        normalized /= maxComponent;
        // The negated direction places the icon inward of the arrow.
        icon.transform.localPosition = -normalized * _iconArrowDistance;

        // y is scaled by the width-to-height ratio, and the result is mapped from -1..1 to 0..1
        // anchors. With a ratio of 1.5, (1, 0.25) becomes (1, 0.375) and then anchors of (1,
        // 0.6875).
        normalized.y *= aspectRatio;
        normalized = (normalized + Vector2.one) / 2;
        _rect.anchorMin = _rect.anchorMax = normalized;
        
        arrow.transform.SetClampedRotation(-position.VectorToAngle360());
    }

    public void ResetAnimation()
    {
        _arrowAnimator.SetTrigger("Reset");
    }
}
