using UnityEngine;

public class AIWalk : SafeBehaviour {
	public AudioClip[] stepSounds;
	private AudioManager _audio;

	protected override void Initialize() {
		base.Initialize();
		_audio = Managers.Audio;
	}

	/// <summary>
	/// Out-of-range indices play nothing, as from an animation event.
	/// </summary>
	public void PlayStep(int soundPosition) {
		if (soundPosition >= 0 && soundPosition < stepSounds.Length) {
			_audio.Play(stepSounds[soundPosition], gameObject, false);
		}
	}
}
