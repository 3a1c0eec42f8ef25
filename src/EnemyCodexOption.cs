using System;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Object = UnityEngine.Object;

/// <summary>
/// Codex entry for one enemy. Unlocked entries play the entry's selected animations while
/// highlighted. Locked entries show the locked material and stay on the idle pose.
/// </summary>
public class EnemyCodexOption : IconOption
{
    #region Public fields
    /// <summary>
    /// The container for the enemy image and its animation
    /// </summary>
    public Transform imageContainer;
    #endregion

    #region Protected fields
    /// <summary>
    /// Whether the option is selectable or not
    /// </summary>
    protected bool _unlocked;
    #endregion

    #region Private fields
    /// <summary>
    /// The preferences manager instance
    /// </summary>
    private PreferencesManager _preferencesManager;

    /// <summary>
    /// The animation controller instance
    /// </summary>
    private AnimationController _animationController;

    /// <summary>
    /// The renderer to image instance
    /// </summary>
    private RendererToImage _rendererToImage;

    /// <summary>
    /// The locked material
    /// </summary>
    public Material lockedMaterial;

    /// <summary>
    /// The current animation index
    /// </summary>
    private int _animationIndex = -1;

    /// <summary>
    /// The images
    /// </summary>
    private Image[] _images;

    /// <summary>
    /// The entry
    /// </summary>
    private EnemyCodexEntry _entry;

    /// <summary>
    /// The flip sprite
    /// </summary>
    private bool _flipSprite;

    /// <summary>
    /// The pre redirects
    /// </summary>
    private int _preRedirects;

    /// <summary>
    /// The post redirects
    /// </summary>
    private int _postRedirects;

    /// <summary>
    /// The elite aura coroutine handle
    /// </summary>
    private Coroutine _eliteAuraCoroutine;

    /// <summary>
    /// The transitional sprite
    /// </summary>
    private Sprite _transitionalSprite;
    #endregion

    #region Initialize methods
    /// <summary>
    /// Initializes this option
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        _preferencesManager = Managers.Preferences;
        _animationController = GetComponent<AnimationController>();
        // The second argument is passed as false. This option does not depend on a RendererToImage
        // being present, so every later use of _rendererToImage checks for null.
        _rendererToImage = GetComponent<RendererToImage>(false);
        _images = imageContainer.GetComponentsInChildren<Image>();
        // Each selected animation is non-looping. This handler starts the next one when the
        // current one stops, so the subscription must exist before the first highlight.
        _animationController.stateChanged += OnAnimationStateChanged;
    }

    /// <summary>
    /// Initializes a entry in the codex menu
    /// </summary>
    /// <param name="command">The command.</param>
    /// <param name="entry">The entry asset.</param>
    /// <param name="unlocked">Whether the entry is unlocked</param>
    public virtual void Initialize(ICommand command, EnemyCodexEntry entry, bool unlocked)
    {
        base.Initialize(command);
        _entry = entry;
        _unlocked = unlocked;

        // Every placement and size here comes from the entry asset. A pooled option being
        // reinitialised for another enemy therefore takes on that enemy's layout.
        imageContainer.transform.localPosition = entry.spriteOffset;
        selectionMark.rectTransform.sizeDelta = entry.borderSize;
        if (_rendererToImage != null) _rendererToImage.adjustImageSizeToSprite = entry.adjustImageSizeToSprite;
        Material material = unlocked ? entry.material : lockedMaterial;
        // Each option gets its own copy of the material. SetOutline on one entry's aura then never
        // changes the shared asset or other entries. A null material is left null and assigned as
        // is.
        if (material != null) material = new Material(material);
        for (int i = 0; i < _images.Length; i++) _images[i].material = material;

        // These are the grid cells this entry spans beyond its own cell on each side. For
        // gridSize.x 4: pre = ceil(1.5) = 2 and post = 4 - 3 = 1. For 3: 1 and 1. For 1: 0 and 0.
        _preRedirects = UnityEngine.Mathf.CeilToInt((entry.gridSize.x - 1) / 2f);
        _postRedirects = entry.gridSize.x - (1 + _preRedirects);

        name = string.Format("Enemy Codex Option ({0}{1})", entry.elite ? "Elite " : "", entry.enemy);

        // This applies the static elite outline right away, so an unlocked elite shows its aura
        // before it is ever highlighted.
        UpdateAura();
    }

    /// <summary>
    /// Called when [enable].
    /// </summary>
    private void OnEnable()
    {
        // Applies the static aura again whenever the option is re-enabled.
        UpdateAura();
    }

    /// <summary>
    /// Updates the elite aura.
    /// </summary>
    private void UpdateAura()
    {
        // Only unlocked elite entries get an outline. Nothing is changed for other entries, and
        // nothing happens before the entry is assigned.
        if (_unlocked && _entry != null && _entry.elite)
        {
            GetMaterial().SetOutline(_preferencesManager.GetWarningColor(0.5f), 1, 1f);
        }
    }
    #endregion

    #region Runtime methods
    /// <summary>
    /// Called when the item is updated.
    /// </summary>
    protected virtual void Update()
    {
        // This runs every frame because the animation can change _renderer.flipX at any time. The
        // XOR makes a per-animation flip cancel out a renderer flip: both true gives unflipped.
        imageContainer.transform.localScale = Vector3.one.FlipIfNeeded(_renderer.flipX ^ _flipSprite);
    }
    #endregion

    #region Animation methods
    /// <summary>
    /// Toggles the selected state of the entry.
    /// </summary>
    /// <param name="highlighted">Whether the option is currently selected</param>
    /// <param name="playerSlot">The player slot that's highlighting the option (if any)</param>
    public override void OnHighlighted(bool highlighted, int playerSlot)
    {
        base.OnHighlighted(highlighted, playerSlot);

        // The running animation is ended before switching between selected and idle, so the two
        // never overlap.
        _animationController.EndAnimation(true);
        if (_entry != null)
        {
            if (highlighted) OnEntrySelected();
            else OnEntryDeselected();
        }
    }

    /// <summary>
    /// Called when [entry selected].
    /// </summary>
    private void OnEntrySelected()
    {
        if (_unlocked)
        {
            StartAnimation(0);
            if (_entry.elite)
            {
                // Pulses the outline through SetEliteAura while the entry is highlighted. The
                // handle is kept so deselection can stop it.
                _eliteAuraCoroutine = StartCoroutine(TimeUtils.SawCoroutine(SetEliteAura, EliteConstants.AuraPeriod, true, 0.1f));
            }
        }
        else StopAnimation();
    }

    /// <summary>
    /// Called when [entry deselected].
    /// </summary>
    private void OnEntryDeselected()
    {
        // Deselecting always returns to idle, even for locked entries.
        StopAnimation();
        if (_eliteAuraCoroutine != null)
        {
            StopCoroutine(_eliteAuraCoroutine);
            _eliteAuraCoroutine = null;
        }

        // Once the pulse is stopped, the outline stays at whatever intensity it last reached. This
        // puts back the fixed half-intensity aura.
        UpdateAura();
    }

    /// <summary>
    /// Starts the animation.
    /// </summary>
    /// <param name="animationIndex">Index of the animation.</param>
    private void StartAnimation(int animationIndex)
    {
        _animationIndex = animationIndex;
        // Played without looping so the controller reaches Stopped, which is what chains to the
        // next animation.
        _animationController.Animate(_entry.selectedAnimations[_animationIndex], 1f, false, 0.0f);
        // Listed indices play mirrored. Update folds this flag into the image scale.
        _flipSprite = _entry.flipAnimations.Contains(_animationIndex);
    }

    /// <summary>
    /// Stops the animation.
    /// </summary>
    private void StopAnimation()
    {
        _animationIndex = -1;
        // Entries without their own idle animation fall back to the generic one. It loops, unlike
        // the selected animations.
        _animationController.Animate(_entry.idleAnimation != null ? _entry.idleAnimation : Managers.Animation.genericIdleAnimation, 1f, true, 0.0f);
        _renderer.sprite = _entry.idleSprite;
        _renderer.flipX = false;
        _flipSprite = false;
    }

    /// <summary>
    /// Called when [animation state changed].
    /// </summary>
    /// <param name="oldState">The old state.</param>
    /// <param name="newState">The new state.</param>
    private void OnAnimationStateChanged(AnimState oldState, AnimState newState)
    {
        switch (newState)
        {
            case AnimState.Stopping:
                // Holds the last frame shown while stopping, so the sprite does not jump once the
                // animation has stopped.
                _transitionalSprite = _renderer.sprite;
                break;
            case AnimState.Stopped:
                {
                    _renderer.sprite = _transitionalSprite;
                    // An index of -1 means idle, so nothing chains. Otherwise this advances to the
                    // next selected animation and wraps around the array length.
                    if (_animationIndex >= 0) StartAnimation((_animationIndex + 1).Loop(_entry.selectedAnimations.Length));
                }
                break;
        }
    }
    #endregion

    #region Size methods
    /// <summary>
    /// Gets the height of this item.
    /// </summary>
    /// <returns>The height</returns>
    public float GetHeight()
    {
        // Entries flagged to ignore row height report 0, so they never make their row taller.
        return _entry.ignoreHeightForRow ? 0f : _entry.borderSize.y;
    }
    #endregion

    #region Position methods
    /// <summary>
    /// Gets the anchor.
    /// </summary>
    /// <param name="menu">The menu.</param>
    /// <param name="menuPosition">The menu position.</param>
    /// <param name="anchorOffset">The anchor offset.</param>
    /// <param name="isMaxAnchor">if set to <c>true</c> [is max anchor].</param>
    /// <returns>
    /// The anchor
    /// </returns>
    protected override Vector2 GetAnchor(BaseMenu menu, Vector2i menuPosition, Vector2 anchorOffset, bool isMaxAnchor)
    {
        // Widens the anchors to cover every cell the entry spans. The min anchor moves left by the
        // pre count and the max anchor moves right by the post count.
        menuPosition.x += isMaxAnchor ? _postRedirects : -_preRedirects;
        return base.GetAnchor(menu, menuPosition, anchorOffset, isMaxAnchor) + _entry.anchorOffset;
    }

    /// <summary>
    /// Gets the pre redirects.
    /// </summary>
    /// <returns>The pre redirects</returns>
    public int GetPreRedirects()
    {
        return _preRedirects;
    }

    /// <summary>
    /// Gets the post redirects.
    /// </summary>
    /// <returns>The post redirects</returns>
    public int GetPostRedirects()
    {
        return _postRedirects;
    }
    #endregion

    #region Elite methods

    /// <summary>
    /// Sets the elite aura.
    /// </summary>
    /// <param name="intensity">The aura intensity.</param>
    private void SetEliteAura(float intensity)
    {
        // Intensity from 0 to 1 maps the outline width from 1 to 3 pixels, rounded. For example,
        // 0.5 gives 2. The colour follows the same intensity.
        GetMaterial().SetOutline(_preferencesManager.GetWarningColor(intensity), Mathf.RoundToInt(Mathf.Lerp(EliteConstants.MinAuraWidth, EliteConstants.MaxAuraWidth, intensity)), 1f);
    }
    #endregion

    #region Getters
    /// <summary>
    /// Gets the material.
    /// </summary>
    /// <returns>The material</returns>
    public override Material GetMaterial()
    {
        // Every image shares the material assigned in Initialize, so the first image's rendering
        // material stands for the whole entry.
        return _images[0].materialForRendering;
    }
    #endregion

    #region Animation events

    /// <summary>
    /// Plays a step.
    /// </summary>
    /// <param name="step">The step.</param>
    void PlayStep(int step)
    {
        // Do nothing. Here for animation purposes only
    }

    /// <summary>
    /// Shoots at the specified angle.
    /// </summary>
    /// <param name="angle">The angle.</param>
    void Shoot(int angle)
    {
        // Do nothing. Here for animation purposes only
    }
    #endregion
}
