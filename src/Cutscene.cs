/*
 * Drives a pooled cutscene object. Initialize caches the animator, every PlayerPaletteSprite
 * beneath it (inactive ones included) and the audio manager. Play recolours those sprites from the
 * given player's state and sets the animator speed. PlayNextSound steps through the clip list in
 * order and cycles back to the start. OnPop resets the sound cursor so a reused instance starts
 * again from the first clip.
 */
using UnityEngine;

/// <summary>
/// Represents a cutscene.
/// </summary>
public class Cutscene : PoolObject
{
	[Tooltip("Sounds played during the cutscene.")]
	public AudioClip[] cutsceneSounds;

	private AudioManager _audioManager;
	private Animator _animator;
	private PlayerPaletteSprite[] _paletteSprites;

	private int _soundIndex;

	// PoolObject

	protected override void Initialize()
	{
		base.Initialize();

		this._animator = this.GetComponent<Animator>();

		// Other variables
		this._paletteSprites = this.GetComponentsInChildren<PlayerPaletteSprite>(true);

		this._audioManager = Managers.Audio;
	}

	public override void OnPop(bool isNew)
	{
		base.OnPop(isNew);

		this._soundIndex = 0;
	}

	// Public methods

	public void Play(float speed, PlayerEntity entity)
	{
		for (int i = 0; i < this._paletteSprites.Length; i++)
		{
			this._paletteSprites[i].SetPalettes(entity.GetPlayerState());
		}

		this._animator.speed = speed;
	}

	public void PlayNextSound()
	{
		if (this.cutsceneSounds.Length != 0)
		{
			this._audioManager.Play(this.cutsceneSounds[this._soundIndex], this.gameObject);

			// Wraps around: with three clips, successive calls play indices 0, 1, 2, 0 and so on.
			this._soundIndex = (this._soundIndex + 1) % this.cutsceneSounds.Length;
		}
		else
		{
			Log.Warn("Cutscene sound play requested, but cutscene has no associated sounds.");
		}
	}

	public void SetOutline(Color color, int width)
	{
		for (int i = 0; i < this._paletteSprites.Length; i++)
		{
			this._paletteSprites[i].SetOutline(color, width);
		}
	}
}
