/*
 * Each frame, takes objectives from the supplier and keeps one pooled indicator for each active
 * objective outside the camera bounds. A pass first marks every existing indicator for removal.
 * Each active offscreen objective then gets a new indicator, or updates its existing one, and is
 * unmarked. Whatever is still marked, meaning onscreen, inactive or no longer supplied, is
 * returned to the pool. About once per AnimationResetInterval, all indicators kept in a pass
 * restart their arrow animation together. A supplier must be set before the first Update.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils.Components;

public class OffscreenRadar : SafeBehaviour
{
    private const float AnimationResetInterval = 1.0f;
    public OffscreenIndicator indicatorPrefab;
    private IObjectiveSupplier _objectiveSupplier;
    private PoolManager _pool;
    private CameraManager _cameraManager;
    /// <summary>
    /// Maps each objective to its indicator; keys are exactly the objectives shown offscreen after
    /// the last pass.
    /// </summary>
    private MyDictionary<IObjective, OffscreenIndicator> _indicators = new MyDictionary<IObjective, OffscreenIndicator>();
    private List<IObjective> _removeObjectives = new List<IObjective>();
    private float _nextAnimationReset;
    private Bounds _cameraBounds;
    private float _aspectRatio;
    private bool _shouldResetAnimation;

    public interface IObjectiveSupplier
    {
        List<IObjective> GetObjectives();
    }

    protected override void Initialize()
    {
        base.Initialize();
        _cameraManager = Managers.Camera;
        _pool = Managers.Pool;
        _nextAnimationReset = Time.time + AnimationResetInterval;
        indicatorPrefab.EnsurePreloaded(_pool, GameConstants.LargePreloadAmount);
    }

    public void SetObjectiveSupplier(IObjectiveSupplier objectiveSupplier)
    {
        _objectiveSupplier = objectiveSupplier;
    }

    private void Update()
    {
        UpdateObjectives(_objectiveSupplier.GetObjectives());
    }

    public void UpdateObjectives(ICollection<IObjective> objectives)
    {
        // The flag is set once per pass, so every indicator updated in that pass resets in the
        // same frame.
        _shouldResetAnimation = Time.time > _nextAnimationReset;
        if (_shouldResetAnimation)
        {
            _nextAnimationReset = Time.time + AnimationResetInterval;
        }
        _removeObjectives.Clear();
        _removeObjectives.AddRange(_indicators.Keys);
        _cameraBounds = _cameraManager.GetCameraBounds();
        // The ratio is width over height from the extents, so extents of (16, 9) give about 1.78.
        _aspectRatio = _cameraBounds.extents.x / _cameraBounds.extents.y;
        foreach (IObjective objective in objectives)
        {
            if (objective.IsActive())
            {
                UpdateObjective(objective);
            }
        }
        // The loop runs over the separate list, so entries can be taken out of the dictionary
        // inside it.
        foreach (IObjective objective in _removeObjectives)
        {
            _indicators[objective].Remove(RemoveReasonEnum.Reinitialization);
            _indicators.Remove(objective);
        }
    }

    private void UpdateObjective(IObjective objective)
    {
        Bounds objectiveBounds = objective.GetBounds();
        // An objective overlapping the camera stays marked, so any indicator it has is removed
        // after the loop.
        if (!_cameraBounds.Intersects(objectiveBounds))
        {
            Vector2 offset = objectiveBounds.center - _cameraBounds.center;
            OffscreenIndicator indicator;
            if (_indicators.TryGetValue(objective, out indicator) == false)
            {
                // A new indicator is taken from the pool under this transform and placed right
                // away by SetObjective.
                indicator = _pool.PopFromPool(indicatorPrefab, transform, true, true);
                indicator.SetObjective(objective, offset, _aspectRatio);
                _indicators.Add(objective, indicator);
            }
            else
            {
                indicator.UpdateObjective(offset, _aspectRatio);
            }
            // An objective supplied twice in one pass simply updates the same indicator the second
            // time.
            _removeObjectives.Remove(objective);
            if (_shouldResetAnimation)
            {
                indicator.ResetAnimation();
            }
        }
    }
}
