/*
 * An attachable bullet that beeps on a shrinking interval. It removes itself by timeout once the
 * interval reaches minInterval or its hits run out. While grounded, it detaches, cannot change
 * course and shows the grounded sprites. Attaching makes it ignore platforms, and detaching
 * restores the default platform interaction.
 */
using System.Collections;
using UnityEngine;

public class Mine : AttachableBullet {
	public float startingInterval = 1f;
	public float intervalMultiplier = 1f;
	public float minInterval = 0.1f;

	public AudioClip beepSound;
	public Sprite onSprite;
	public Sprite offSprite;
	public Sprite groundedOnSprite;
	public Sprite groundedOffSprite;
	
	private AudioManager _audioManager;

	private Groundable _groundable;

	private bool _lightOn;

	protected override void Initialize() {
		base.Initialize();
		_audioManager = Managers.Audio;
		_groundable = GetComponentInChildren<Groundable>();
	}

	protected void Update() {
		if (_groundable.IsGrounded()) {
			if (IsAttached()) {
				Detach(false);
			}
			
			_renderer.sprite = _lightOn ? groundedOnSprite : groundedOffSprite;
		} else {
			_renderer.sprite = _lightOn ? onSprite : offSprite;
		}
	}

	protected override bool CanChangeCourse() {
		return base.CanChangeCourse() && !_groundable.IsGrounded();
	}

	public override void OnPop(bool isNew) {
		base.OnPop(isNew);
		
		// A reused instance stops its old beep coroutine and resets platform interaction, and
		// OnEnable then starts a fresh coroutine.
		if (!isNew) {
			StopAllCoroutines();
			_groundable.SetPlatformInteraction(Groundable.PlatformInteractionEnum.Default);
		}
	}

	protected override void OnEnable() {
		base.OnEnable();
		StartCoroutine(MineCoroutine());
	}

	private IEnumerator MineCoroutine() {
		float interval = startingInterval;
		// Each cycle is off for one interval and then on for one interval. With start 1,
		// multiplier 0.5 and min 0.1, the cycles run at 1, 0.5, 0.25 and 0.125 (3.75 s in total)
		// before 0.0625 ends the loop. With the default multiplier of 1, only running out of hits
		// ends it.
		while (_remainingHits > 0 && interval > minInterval) {
			_lightOn = false;
			yield return new WaitForSeconds(interval);
			
			_lightOn = true;
			_audioManager.Play(beepSound, gameObject);
			yield return new WaitForSeconds(interval);
			
			interval *= intervalMultiplier;
		}

		Remove(RemoveReasonEnum.TimeOut);
	}

	protected override void Attach(IAttachable other) {
		base.Attach(other);
		_groundable.SetPlatformInteraction(Groundable.PlatformInteractionEnum.ForceIgnore);
	}

	public override void Detach(bool explosive) {
		base.Detach(explosive);
		_groundable.SetPlatformInteraction(Groundable.PlatformInteractionEnum.Default);
	}

	protected override bool CanAttach(IAttachable other) {
		// Attaching happens only while airborne, and an already attached mine moves only to
		// something with a lower Z.
		return base.CanAttach(other) && !_groundable.IsGrounded() && 
		       (!IsAttached() || _attachedTo.GetZ() > other.GetZ());
	}
}
