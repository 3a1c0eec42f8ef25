/// <summary>
/// Slider for sound effects volume that loads the stored preference at construction. Only when a
/// step actually changes the value does it save the value and tell the audio manager to apply it.
/// </summary>
public class SoundEffectsVolumeCommand : SliderCommand
{
	private AudioManager _audioManager;

	public SoundEffectsVolumeCommand()
		: base()
	{
		SetMagnitude(Managers.Preferences.GetSoundEffectsVolume());
		_audioManager = Managers.Audio;
	}

	public override string GetName()
	{
		return MenuStrings.SoundEffectsVolumeOption;
	}

	public override string GetDescription(int playerSlot)
	{
		return MenuStrings.SoundEffectsVolumeDescription;
	}

	protected override CommandResultEnum Cycle(int direction)
	{
		var result = base.Cycle(direction);

		if (result != CommandResultEnum.Fail)
		{
			Managers.Preferences.SetSoundEffectsVolume(GetMagnitude());
			_audioManager.UpdateSoundEffectsVolume();
		}

		return result;
	}
}
