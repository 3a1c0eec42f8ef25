/*
 * Fills the audio settings menu in on-screen order: a music toggle, music and effects volume
 * sliders, then a back option. All four are added before base.Start lays them out.
 */
using UnityEngine;

public class AudioOptionsMenu : SubMenu
{
	public BaseMenuOption optionPrefab;
	public BaseMenuOption doubleTextOptionPrefab;
	public SliderMenuOption sliderOptionPrefab;

	protected override void Start()
	{
		AddOptionFromPrefab(doubleTextOptionPrefab, new EnableMusicCommand(), false);

		AddOptionFromPrefab(sliderOptionPrefab, new MusicVolumeCommand(), false);

		AddOptionFromPrefab(sliderOptionPrefab, new SoundEffectsVolumeCommand(), false);

		AddBackOption(optionPrefab);
		base.Start();
	}

	public override MenuTypeEnum GetMenuType()
	{
		return MenuTypeEnum.AudioOptions;
	}
}
