/*
 * A full-screen viewer for one artwork. It opens from a menu and hands control back to that menu
 * when dismissed. SetArtwork must run before the first Update, because it sets the sprite, the
 * zoom range, the palette mode and the pan bounds that Update reads. Each frame, Update checks for
 * dismissal and pans by the input axes. It then zooms for full artworks or cycles palettes for
 * pixel artwork. Panning and zooming both end in CapPosition, which keeps the image inside the pan
 * bounds scaled by the current scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArtworkPopUp : PoolObject {
	public float panSpeed = 150f;
	public float zoomSpeed = 2f;

	[Tooltip("How far from the artwork image does the pan limit extend, in pixels?")]
	public Vector2 panMargin = new Vector2(25, 25);

	public Text controlsText;
	public Text dismissText;
	public Image artworkImage;
	public Image darkFilter;

	[Tooltip("When calculating the initial zoom factor, what percentage of the screen should be kept as a buffer between the artwork and the edge of the screen?")]
	public float zoomMarginFactor;
	
	private AudioManager _audioManager;
	private PlayerPaletteSprite _paletteSprite;
	private AllInputs _allInputs;
	private ArtworkSelectMenu _menu;
	private ArtworkInfo _artwork;
	private Bounds _panBounds;
	private float _minScale;
	private float _maxScale;
	private float _currentScale;

	protected override void Initialize() {
		base.Initialize();
		_audioManager = Managers.Audio;
		_allInputs = Managers.Input.GetAllInputs();
		_paletteSprite = artworkImage.GetComponent<PlayerPaletteSprite>();
		dismissText.text = UIStrings.ClosePrompt;
	}

	public void SetArtwork(ArtworkSelectMenu menu, ArtworkInfo artwork) {
		EnsureInitialized();
		_menu = menu;
		_artwork = artwork;

		artworkImage.sprite = artwork.fullSizeArtwork;
		artworkImage.SetNativeSize();

		// A tenth of the sprite's pixels-per-unit. It serves as the maximum zoom scale and divides
		// sprite pixel sizes to get the unscaled offset and pan bounds below.
		float pixelsPerMeter = 0.1f * artwork.fullSizeArtwork.pixelsPerUnit;
		switch(artwork.artworkType) {
			case ArtworkInfo.ArtworkType.FullArtwork_Humanoid:
			case ArtworkInfo.ArtworkType.FullArtwork_Beast:
				_maxScale = pixelsPerMeter;
				// The maximum scale times (1 - zoomMarginFactor) times native screen height over
				// sprite height. For example, with a margin of 0.1, a native height of 360 and a
				// 720-pixel-tall sprite, this is 0.45 of the maximum. The view opens at this
				// scale.
				_minScale = pixelsPerMeter * (1 - zoomMarginFactor) * SpaceConstants.NativeResolution.y / artwork.fullSizeArtwork.rect.height;
				SetScale(_minScale);
				controlsText.text = MenuStrings.ArtworkControls_Zoom;
				_paletteSprite.SetPalette(null);
				break;
			case ArtworkInfo.ArtworkType.PixelArtwork:
				// Pixel artwork stays at scale 1, because Update never zooms it and offers palette
				// cycling instead.
				_currentScale = 1;
				artworkImage.SetScale(1);
				controlsText.text = MenuStrings.ArtworkControls_Palette;
				PlayerState state = new PlayerState {
					calsatiaType = artwork.calsatia,
					isPilot = false
				};
				_paletteSprite.SetPalettes(state);
				break;
		}
			
		// relativeOffset is a fraction of the sprite width, converted to local units at the
		// current scale.
		artworkImage.SetLocalPosition(artwork.relativeOffset * artwork.fullSizeArtwork.rect.width * _currentScale / pixelsPerMeter);
		// Pan bounds are stored unscaled, with the centre divided by the current scale.
		// CapPosition multiplies them back by whatever scale is active.
		_panBounds = new Bounds(artworkImage.GetLocalPosition() / _currentScale, artwork.fullSizeArtwork.rect.size / pixelsPerMeter + panMargin);
	}

	protected void Update() {
		// Dismissal is checked first and returns early, so no pan or zoom is applied on the frame
		// the viewer closes.
		if (_allInputs.DequeueDismiss() != null) {
			Dismiss();
			return;
		}

		ProcessPan();

		switch(_artwork.artworkType) {
			case ArtworkInfo.ArtworkType.FullArtwork_Humanoid:
			case ArtworkInfo.ArtworkType.FullArtwork_Beast:
				ProcessZoom();
				break;
			case ArtworkInfo.ArtworkType.PixelArtwork:
				ProcessPaletteChange();
				break;
		}
	}

	private void ProcessPaletteChange() {
		if (_allInputs.DequeueButton(InputActionEnum.Module1) != null) {
			_paletteSprite.CyclePalette(-1);
			_audioManager.PlayMenuMoveSound();
		} else if (_allInputs.DequeueButton(InputActionEnum.Module2) != null) {
			_paletteSprite.CyclePalette(1);
			_audioManager.PlayMenuMoveSound();
		}
	}

	private void ProcessPan() {
		Vector2i axes = _allInputs.GetAxes();
		if (axes != Vector2i.zero) {
			Pan(axes);
		}	
	}

	private void ProcessZoom() {
		if (_allInputs.IsButtonHeld(InputActionEnum.Module1)) {
			Zoom(-1);
		} else if (_allInputs.IsButtonHeld(InputActionEnum.Module2)) {
			Zoom(1);
		}
	}

	private void Pan(Vector2i direction) {
		Vector2 position = artworkImage.GetLocalPosition();
		// The image moves opposite to the input, so the view travels in the input direction.
		// Unscaled time keeps panning working while Time.timeScale is zero. Multiplying by the
		// scale keeps the pan rate constant relative to the artwork.
		position -= direction * Time.unscaledDeltaTime * panSpeed * _currentScale;
		artworkImage.SetLocalPosition(position);
		CapPosition();
	}

	private void Zoom(float direction) {
		float prevScale = _currentScale;
		// With zoomSpeed 2 and a 0.016 s frame, this is 1.032 when zooming in and 0.968 when
		// zooming out.
		float zoomFactor = 1 + direction * zoomSpeed * Time.unscaledDeltaTime;
		SetScale(_currentScale * zoomFactor);

		// The ratio used is the one actually applied after capping. This keeps the artwork point
		// at the local origin fixed, and at a scale limit the ratio is 1 so the position does not
		// change.
		artworkImage.SetLocalPosition(artworkImage.GetLocalPosition() * _currentScale / prevScale);
		CapPosition();
	}

	private void SetScale(float scale) {
		_currentScale = scale.Cap(_minScale, _maxScale);
		artworkImage.SetScale(_currentScale);
	}

	private void CapPosition() {
		// The allowed region is the scaled bounds minus the screen size, floored at zero. This
		// lets the image move only until its margin edge reaches the screen edge. If the image is
		// smaller than the screen, the size is zero and the image is pinned to the bounds centre.
		Vector2 sizeWithMargin = _panBounds.size * _currentScale;
		sizeWithMargin -= SpaceConstants.NativeResolution;
		sizeWithMargin = sizeWithMargin.EnsurePositive();
		Bounds scaledPanBounds = new Bounds(_panBounds.center * _currentScale, sizeWithMargin);
		artworkImage.SetLocalPosition(artworkImage.GetLocalPosition().Cap(scaledPanBounds));
	}

	private void Dismiss() {
		Managers.Haptics.OnMenuCommand(CommandResultEnum.Ok, InputMethodEnum.Undefined);
		// The viewer is hidden before the menu is shown again, so only one of them reacts to input
		// afterwards.
		SetGameObjectActive(false);
		_menu.SetGameObjectActive(true);
	}
}
