/*
 * Common base for actions: gating by cooldown, turning on configured physical states and a sound
 * while performing, and reporting the end to a parent action. Perform and OnEnded are the two
 * halves of a performance; OnEnded undoes the states, stops a looping or cancelled sound, starts
 * the cooldown and calls the parent's OnChildEnded. Enabling any state that cancels actions ends
 * the current performance as cancelled.
 */
using UnityEngine;

public abstract class BaseAction : Preloadable, IAction
{

	public enum ActionStateEnum
	{
		/// <summary>
		/// These values are cast straight to PhysicalStateEnum, so each number must equal the
		/// physical state it is meant to enable.
		/// </summary>
		Dash = 40,
		Frictionless = 90,
		Guarding = 110
	}

	[Tooltip("States enabled for the duration of this action.")]
	public ActionStateEnum[] states;
	[Tooltip("Time that must elapse from the start before the action can be used.")]
	public float initialReadyTime;
	[Tooltip("Time that must elapse after the action ends before it can be used again.")]
	public float cooldownTime;
	[Tooltip("Sound to play during the action, if any.")]
	public AudioClip sound; 
	[Tooltip("Loop the sound for the whole duration, or play it only once?")] 
	public bool loopSound;

	protected AudioManager _audioManager;
	protected ActorEntity _entity;
	protected Form _form;
	private IAction _parent;
	/// <summary>
	/// ShouldPerform passes only after this time; it is set on enable and by StartCooldown.
	/// </summary>
	private float _cooldownEndTime;
	protected bool _isPerformingNow;

	protected override void Initialize()
	{
		base.Initialize();
		_audioManager = Managers.Audio;
		_form = GetComponentInParent<Form>();
		_entity = _form.GetEntity();
		// The subscription lasts for the component's lifetime, so cancelling states can end an
		// action in progress.
		_entity.GetState().OnStateChanged += OnStateChanged;
	}

	private void OnEnable()
	{
		// Each enable restarts the initial wait; for example, initialReadyTime 2 enabled at time
		// 10 allows use after time 12.
		_cooldownEndTime = Time.time + initialReadyTime;
	}

	public virtual bool ShouldPerform()
	{
		return Time.time > _cooldownEndTime;
	}

	public virtual void Perform()
    {
        _isPerformingNow = true;
        foreach (var state in states)
        {
            _entity.SetState((PhysicalStateEnum)state, true);
        }
        var soundToPlay = GetSound();
        if (soundToPlay != null)
        {
            if (loopSound)
            {
                _audioManager.Play(soundToPlay, _form.gameObject, true);
            }
            else
            {
                _audioManager.Play(soundToPlay, _form.gameObject, false, true);
            }
        }
	}

	public void PerformSubAction(BaseAction action)
	{
        // The parent is set first so that the child's OnEnded reports back through OnChildEnded.
        action.SetParentAction(this);
        action.Perform();
	}

	public void SetParentAction(IAction parent)
	{
		_parent = parent;
	}

	public IAction GetParentAction()
	{
		return _parent;
	}

	protected virtual AudioClip GetSound()
	{
		return sound;
	}

	protected virtual void OnEnded(bool cancelled)
    {
        _isPerformingNow = false;
        foreach (var state in states)
        {
            _entity.SetState((PhysicalStateEnum)state, false);
        }
        var soundToPlay = GetSound();
        // A one-shot sound is left to finish unless the action was cancelled; GetSound must still
        // return the clip that Perform played.
        if (soundToPlay != null && (loopSound || cancelled))
        {
            _audioManager.Stop(soundToPlay, _form.gameObject);
        }
        StartCooldown();
        if (_parent != null)
        {
			_parent.OnChildEnded(this, cancelled);
        }
	}

	public void StartCooldown()
    {
        _cooldownEndTime = Time.time + cooldownTime;
    }

	public virtual void OnChildEnded(IAction child, bool cancelled)
	{
	}

    public virtual void OnGroundedChange(bool grounded, bool react)
    {
    }

	public virtual void Shoot(int angle, bool freeShot = false)
    {
    }

    protected virtual void OnStateChanged(PhysicalStateEnum state, bool enable)
    {
        if (_isPerformingNow && enable && state.CancelsActions())
        {
            OnEnded(true);
        }
    }

}
