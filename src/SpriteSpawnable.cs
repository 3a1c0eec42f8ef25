/*
 * A sprite-based spawnable that can flip randomly at initialization and keeps a pooled shadow
 * object in step with itself. On each pop it releases any previous shadow and pops a new one from
 * the effects manager's shadow prefab under the same parent. Changes to facing, position, sorting
 * and visibility are forwarded to that shadow.
 */
using UnityEngine;

/// <summary>
/// Spawnable implementation based on SpriteRenderers.
/// </summary>
public class SpriteSpawnable : BoundedSpawnable {
    public bool flipXRandomly;
    public Vector2 shadowOffset = Vector2.zero;
    public bool castShadow;

    protected SpriteSpawnableShadow _shadow;

    protected override void Initialize() {
        base.Initialize();

        if (flipXRandomly) {
            SetFacingRight(RandomUtils.Bool());
        }
    }

    public override void OnPop(bool isNew) {
        // The previous use's shadow is removed before base.OnPop, so a reused instance does not
        // keep an old shadow alongside the new one.
        if (castShadow && _shadow != null) {
            _shadow.Remove(RemoveReasonEnum.Dependency);
            _shadow = null;
        }
        base.OnPop(isNew);
        if (castShadow) {
            // Ensures _renderer has been set before it is checked.
            EnsureInitialized();
            if (_renderer == null) {
                Log.Err(name + " has castShadows enabled but has no renderer.");
            } else {
                _shadow = Managers.Pool.PopFromPool<SpriteSpawnableShadow>(
                    Managers.Effects.spriteShadowPrefab, transform.parent
                );
                _shadow.SetSprite(_renderer, shadowOffset);
                _shadow.SetFacingRight(IsFacingRight(), false);
            }
        }
    }

    public override bool SetFacingRight(bool facingRight, bool immediate = false) {
        bool result = base.SetFacingRight(facingRight, immediate);
        // The shadow follows the facing only when the base call returns true.
        if (result && _shadow != null) {
            _shadow.SetFacingRight(facingRight, false);
        }
        return result;
    }

    public override void SetPosition(Vector2 position) {
        base.SetPosition(position);
        if (_shadow != null) {
            _shadow.UpdatePosition();
        }
    }

    public override void SetZ(int sortingLayerID, int sortingOrder) {
        base.SetZ(sortingLayerID, sortingOrder);
        if (_shadow != null) {
            _shadow.UpdateZ();
        }
    }

    public SpriteSpawnableShadow GetShadow() {
        return _shadow;
    }

    protected void OnEnable() {
        if (_shadow != null) {
            _shadow.SetVisible(true);
        }
    }

    /// <summary>
    /// The shadow is parented to this object's parent, not to this object, so disabling this object
    /// would not hide the shadow without this call.
    /// </summary>
    protected void OnDisable() {
        if (_shadow != null) {
            _shadow.SetVisible(false);
        }
    }
}
