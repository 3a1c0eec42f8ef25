/*
 * Pooled weapon sprite that a WeaponModule shows during an attack. Attack binds the module and
 * anchor, snaps the weapon to the anchor, plays its clip and sound, and aims it. Once an anchor is
 * bound, Update follows it every frame. The animation controller's stateChanged event tells the
 * module when the clip stops. SetAnimationState lets the owner pause, resume or end the clip.
 * Initialize must run first, because it wires the event and builds the renderer group that the
 * other methods use.
 */
using UnityEngine;

public class ModuleWeapon : PoolObject
{
    [Tooltip("Where on the character does this weapon anchor itself to?")]
    public ModuleAnchorType anchorType;

    [Tooltip("Offset from the character's depth that the weapon sprite is rendered at.")]
    public int zOffset;
    
    [Tooltip("The animation clip of the weapon.")]
    public AnimationClip weaponClip;

    [Tooltip("The audio clip played when the weapon is used.")]
    public AudioClip sound;

    [Tooltip("The type of animation that the character must perform when using this weapon.")]
    public ModuleAnimType animationType;

    private AudioManager _audioManager;
    private RendererGroup _renderers;
    private ModuleAnchor _anchor;
    private AnimationController _animationController;
    private GunController _gunController;
    private WeaponModule _module;
    private BaseOrientable _orientable;

    protected override void Initialize()
    {
        base.Initialize();
        _audioManager = Managers.Audio;
        _animationController = this.GetComponent<AnimationController>();
        _orientable = this.GetComponent<BaseOrientable>(false);
        _gunController = this.GetComponent<GunController>(false); 
        // The handler calls into _module, which Attack sets before it starts the clip.
        _animationController.stateChanged += AnimationStateChanged;
        _renderers = new RendererGroup(this);
    }

    public void Attack(WeaponModule module, ModuleAnchor anchor, int angle, bool facingRight)
    {
        _module = module;
        _anchor = anchor;
        _anchor.MoveToAnchor(this, zOffset);
        SetVisible(true);
        _animationController.Animate(weaponClip);
        _audioManager.Play(sound, gameObject);
        // The gun controller and orientable are optional components, and each one receives the
        // attack angle only if it is present.
        if (_gunController != null)
        {
            _gunController.SetAngle(angle);
        }
        if (_orientable != null)
        {
            _orientable.SetOrientation(angle, facingRight);
        }
    }

    private void Update()
    {
        if (_anchor != null)
        {
            _anchor.MoveToAnchor(this, zOffset);
        }
    }

    /// <summary>
    /// The attack lasts exactly as long as the weapon clip.
    /// </summary>
    public float GetAttackDuration()
    {
        return weaponClip.length;
    }

    private void AnimationStateChanged(AnimState oldState, AnimState newState)
    {
        if (newState.IsStopped())
        {
            _module.OnWeaponAnimationEnded();
        }
    }

    public ModuleAnimType GetAnimationType()
    {
        return animationType;
    }

    public void SetAnimationState(AnimState state)
    {
        switch (state)
        {
            case AnimState.Stopped:
            case AnimState.Cancelled:
                // Stopped and Cancelled both end the clip, passing whether it was cancelled, and
                // then deactivate the object.
                _animationController.EndAnimation(state == AnimState.Cancelled);
                SetGameObjectActive(false);
                break;
            case AnimState.Pause:
                // Pause and Play push and pop a pause on the controller, so each Pause needs a
                // matching Play to resume.
                _animationController.PushPause();
                break;
            case AnimState.Play:
                _animationController.PopPause();
                break;
        }
    }

    public override void SetMaterial(Material material)
    {
        _renderers.SetMaterial(material);
    }

    public override void SetZ(int sortingLayerID, int sortingOrder)
    {
        base.SetZ(sortingLayerID, sortingOrder);
        // While _renderers is still null, only the base sorting is applied.
        if (_renderers != null)
        {
            _renderers.SetZ(sortingLayerID, sortingOrder);
        }
    }

    public void SetVisible(bool visible)
    {
        _renderers.SetVisible(visible);
    }
}
