/*
 * Runs a player's ultimate attack as a fixed sequence: Idle, Charge, Deploy, Ultimate, Retract,
 * then back to Idle. DoPhysicsUpdate starts it when the ultimate is charged, the form can act, the
 * game is Playing, and the melee+ranged chord is pressed. Each phase plays a clip and a sound.
 * When the animation controller reports that the clip has stopped, AnimationStateChanged moves to
 * the next phase. StateExit hooks undo the deploy freeze and the retract setup. Subclasses
 * override the virtual phase methods to add deployables, projectiles, forms or a rebirth.
 */
using System.Collections;
using UnityEngine;

public class UltimateController : BasePlayerFormComponent, IActorControlComponent
{
	/// <summary>
	/// ToNextState moves through these values with ++, so their declared order is the phase order.
	/// </summary>
	public enum UltimateStateEnum
	{
		Idle,
		Charge,
		Deploy,
		Ultimate,
		Retract
	}

	[Header("Charging")]
	[Tooltip("Animation played while charging the ultimate attack.")]
	public AnimationClip chargeAnimation;
	[Tooltip("Sound played while charging the ultimate attack.")]
	public AudioClip chargeSound;
	[Tooltip("Loop charge sound until the ultimate deploys.")]
	public bool loopChargeSound;
	[Tooltip("Cutscene played when deploying the ultimate attack.")]
	public Cutscene cutscenePrefab;
	[Tooltip("Animation played while deploying the ultimate attack.")]
	public AnimationClip deployAnimation;
	[Tooltip("Sound played while deploying the ultimate attack.")]
	public AudioClip deploySound;
	[Tooltip("Loop deploy sound until the ultimate fires.")]
	public bool loopDeploySound;

	[Header("Attack")]
	[Tooltip("Animation played while executing the ultimate attack.")]
	public AnimationClip attackAnimation;
	[Tooltip("Sound played when performing the ultimate attack.")]
	public AudioClip attackSound;
	[Tooltip("Loop attack sound until the ultimate retracts.")]
	public bool loopAttackSound;

	[Header("Retract")]
	[Tooltip("Animation played while retracting the ultimate attack.")]
	public AnimationClip retractAnimation;
	[Tooltip("Sound played while retracting the ultimate attack.")]
	public AudioClip retractSound;
	[Tooltip("Loop retract sound until the end.")]
	public bool loopRetractSound;

	public float levitateSpeed = 4f;
	[Tooltip("Time over which the ultimate aura is expanded to its full intensity.")]
	public float auraChargeTime = 1f;
	[Header("Deploy")]
	[Tooltip("Freeze game during the deploy phase and cutscene.")]
	public bool freezeTimeDuringDeploy = true;
	[Tooltip("Time over which the ultimate aura is dimishied to zero.")]
	public float auraDissipateTime = .5f;

	[Space]
	UltimateStateEnum _state;
	PoolManager _pool;
	ActionSceneManager _actionSceneManager;
	CanvasManager _canvasManager;
	Cutscene _cutscene;
	ActorAnimationController _animationController;

	/// <summary>
	/// Read once in Initialize; changing the debug flag later has no effect on this instance.
	/// </summary>
	bool _infiniteUltimate;

	protected override void Preload(PoolManager pool, int instances = -1)
	{
		base.Preload(pool);

		if (cutscenePrefab)
		{
			cutscenePrefab.EnsurePreloaded(pool, GameConstants.SmallPreloadAmount);
		}
	}

	protected override void Initialize()
	{
		base.Initialize();

		_pool = Managers.Pool;
		_actionSceneManager = Managers.ActionScene;
		_canvasManager = Managers.Canvas;
		_animationController = GetComponent<ActorAnimationController>();
		_animationController.stateChanged += AnimationStateChanged;
		_infiniteUltimate = Managers.Debug.GetFlag(DebugFlagEnum.InfiniteUltimate);
	}

	public bool DoPhysicsUpdate()
	{
		bool ultimated = false;
		if (ShouldUltimateAttack())
		{
			_form.SetState(PhysicalStateEnum.Ultimate);
			// UltimateStart runs only after the form's coroutine has cancelled the current action.
			StartCoroutine(_form.CancelIntoNewActionCoroutine(UltimateStart));
			ultimated = true;
		}
		return ultimated;
	}

	bool ShouldUltimateAttack()
	{
		if (!_infiniteUltimate && !_entity.IsUltimateCharged())
			return false;
		if (!_form.CanAct(ActionCategory.Ultimate))
			return false;
        if (_actionSceneManager.GetPlayState() != PlayStateEnum.Playing)
            return false;
        if (_form.IsUltimateInProgress())
			return false;
		// Input is checked last, so the chord is only taken from the queue when every other
		// condition already allows the ultimate.
		return IsUltimateInput();
	}

	bool IsUltimateInput()
	{
		return (_entity.GetInput().DequeueChord(false, InputActionEnum.Melee, InputActionEnum.Ranged) != null);
	}

	void UltimateStart()
	{
		_entity.EmptyUltimateCharge();		
		_entity.LockCameraPosition(true);
		_form.SetGrounded(false);
		// Forcing Idle here means the following ToNextState always enters Charge, whatever phase
		// was left over.
		_state = UltimateStateEnum.Idle;
		ToNextState();
	}

	void AnimationStateChanged(AnimState oldState, AnimState newState)
	{
		// Stops are ignored while inactive, outside an ultimate, or in Idle, so unrelated
		// animation ends cannot move the sequence.
		if (ObjectUtils.IsActive(gameObject) && newState.IsStopped() &&
			_form.IsUltimateInProgress() && _state != UltimateStateEnum.Idle)
		{
			ToNextState();
		}
	}

	void ToNextState()
	{
		StateExit(_state);
		// Leaving Retract returns to Idle without entering any phase, which ends the sequence.
		// StateExit runs first, so RetractEnded has already fired by then.
		if (_state == UltimateStateEnum.Retract)
		{
			_state = UltimateStateEnum.Idle;
			return;
		}

		_state++;
		StateEnter(_state);
	}

	void StateEnter(UltimateStateEnum state)
	{
		switch (state)
		{
			case UltimateStateEnum.Charge:
				UltimateCharge();
				break;
			case UltimateStateEnum.Deploy:
				UltimateDeploy();
				break;
			case UltimateStateEnum.Ultimate:
				UltimateAttack();
				break;
			case UltimateStateEnum.Retract:
				UltimateRetract();
				break;
		}
	}

	void StateExit(UltimateStateEnum state)
	{
		switch (state)
		{
			case UltimateStateEnum.Deploy:
				DeployEnded();
				break;
			case UltimateStateEnum.Retract:
				RetractEnded();
				break;
		}
	}

	protected virtual void UltimateCharge()
	{
		PlayNextSound(null, false, chargeSound, loopChargeSound);
		_form.SetState(PhysicalStateEnum.Ingravid);
		_form.SetVelocity(levitateSpeed * Vector2.up, HitStopInteractionEnum.ApplyImmediately);

		// Started on the entity rather than on this component, so the aura ramp runs on the
		// entity's coroutine host.
		_entity.StartCoroutine(AuraChargeCouroutine());
		PlayClip(chargeAnimation);
	}

	protected virtual IEnumerator AuraChargeCouroutine()
	{
		// The callback value drives the aura intensity over auraChargeTime; the retract phase
		// reverses it as 1 - x.
		yield return TimeUtils.TransitionCoroutine_Frame(
			delegate (float x) { _entity.SetUltimateAuraIntensity(x); },
			auraChargeTime);
	}

	protected virtual void UltimateDeploy()
	{
		_form.SetVelocity(Vector2.zero, HitStopInteractionEnum.ApplyImmediately);
		_canvasManager.EnableUltimateDarkFilter(true);
		if (freezeTimeDuringDeploy)
		{
			_actionSceneManager.SetPlayState(PlayStateEnum.ActionCutscene);
			// The animator switches to unscaled time so the deploy clip keeps playing, and can
			// still report its stop, while the play state is ActionCutscene. DeployEnded sets it
			// back.
			_animator.updateMode = AnimatorUpdateMode.UnscaledTime;
		}
		PlayCutscene();
		// ignorePause lets the deploy sound play through the deploy freeze.
		PlayNextSound(chargeSound, loopChargeSound, deploySound, loopDeploySound, true);
		PlayClip(deployAnimation);
	}

	void PlayCutscene()
	{
		if (cutscenePrefab)
		{
			_cutscene = _canvasManager.PopUIFromPool(UILayerEnum.Cutscene, cutscenePrefab);
            _cutscene.SetLocalPosition(Vector3.zero);
            _cutscene.ResetScale();
            // The cutscene plays at the animator's current speed.
            _cutscene.Play(_animator.speed, _entity);
		}
	}

	protected void DeployEnded()
	{
		if (freezeTimeDuringDeploy)
		{
			_animator.updateMode = AnimatorUpdateMode.Normal;
			_actionSceneManager.SetPlayState(PlayStateEnum.Playing);
		}
		StopCutscene();
	}

	void StopCutscene()
	{
		if (_cutscene != null)
		{
			_cutscene.Remove(RemoveReasonEnum.TimeOut);
			_cutscene = null;
		}
	}

	protected virtual void UltimateAttack()
	{
		PlayNextSound(deploySound, loopDeploySound, attackSound, loopAttackSound);
		PlayClip(attackAnimation);
	}

	public virtual void UltimateRetract()
	{
		_form.SetState(PhysicalStateEnum.Ultimate);
		// Sets the phase itself because this method is public, so the next reported stop goes to
		// RetractEnded and then to Idle.
		_state = UltimateStateEnum.Retract;
		PlayNextSound(attackSound, loopAttackSound, retractSound, loopRetractSound);
		PlayClip(retractAnimation);
		// Runs after PlayClip, so with no retract clip the sequence has already reached Idle
		// before the aura starts to fade.
		_entity.StartCoroutine(TimeUtils.TransitionCoroutine_Frame(
			delegate (float x) { _entity.SetUltimateAuraIntensity(1f - x); },
			auraDissipateTime));
	}

	protected virtual void RetractEnded()
	{
		PlayNextSound(retractSound, loopRetractSound, null, false);
		_entity.LockCameraPosition(false);
		_form.SetState(PhysicalStateEnum.Ingravid, false);
		_form.SetState(PhysicalStateEnum.Ultimate, false);
		_canvasManager.EnableUltimateDarkFilter(false);
		// Post-ultimate invulnerability starts only after the retract has ended.
		_entity.StartInvulnerability(TimeConstants.PostUltimateInvulTimes.unblinking,
								     TimeConstants.PostUltimateInvulTimes.blinking);
	}

	void PlayClip(AnimationClip animation)
	{
		if (animation != null)
		{
			_animationController.AnimateAction(ActionCategory.Ultimate, animation, 1f, false);
		}
		else
		{
			// A missing clip advances at once. With no clips set, one call runs through every
			// phase to Idle by recursion.
			ToNextState();
		}		
	}

	void PlayNextSound(AudioClip previousSound, bool previousLoop, AudioClip sound, bool loop, bool ignorePause = false)
	{
		// Only looping sounds are stopped; a one-shot previous sound is left to finish.
		if (previousSound != null && previousLoop)
		{
			_audioManager.Stop(previousSound, gameObject);
		}
		if (sound != null)
		{
			_audioManager.Play(sound, gameObject, loop, false, 1f, true, ignorePause);
		}
	}

	public int GetPriority()
	{
		return GameConstants.UltimateAttackPriority;
	}

	public void SetOutline(Color color, int width)
	{
		if (_cutscene != null)
		{
			_cutscene.SetOutline(color, width);
		}
	}
}
