/*
 * Plays the extra-heart reward sequence for one player. SetPlayerSlot must run before
 * HeartInstallCoroutine. That coroutine shows the heart and obtained text, then waits, with any
 * button press cutting the wait short. It then flies the heart to the player's lifebar while a
 * parallel coroutine refills missing health, and finally grants the heart. After a skip, the
 * remaining phases use the shorter install time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class for the extra heart installation UI.
/// </summary>
public class HeartInstallUI : SafeBehaviour
{
	// Constants
	private const float PreInstallTime = 1.2f;
	private const float InstallTime = 1f;

	/// <summary>
	/// Used in place of InstallTime once a skip has been seen.
	/// </summary>
	private const float SkippedInstallTime = 0.4f;

	// Members

	public Image heartIconPrefab;

	// Animation canvas elements
	public Image middleDarkFilter;
	public Text playerObtainedText;
	public Text heartNameText;

	public Vector2 heartIconStartAnchor;

	private CanvasManager _canvasManager;
	private RectTransform _canvasRect;
	private BasePlayer _player;
	private int _playerSlot;

	private bool _skipped;

	private Image _heartIcon;
	private Vector2 _heartStartPosition;
	private Vector2 _heartEndPosition;

	// SafeBehaviour

	protected override void Initialize()
	{
		this._canvasManager = Managers.Canvas;

		HideModuleMenu(false, 0f);

		this._heartIcon = this._canvasManager.CreateUI<Image>(UILayerEnum.FreeModuleUI, this.heartIconPrefab);

		this._canvasRect = this._canvasManager.GetComponent<RectTransform>();

		ShowPlayerObtainedText(false);
	}

	// Public methods

	public void HideModuleMenu(bool hide, float transitionTime)
	{
		this._canvasManager.CrossFadeMenuFilter(MenuTypeEnum.Module, hide ? 0f : 1f, transitionTime);

		this.middleDarkFilter.CrossFadeAlpha(hide ? 1f : 0f, transitionTime, true);
	}

	public void SetPlayerSlot(int playerSlot)
    {
		this._playerSlot = playerSlot;
		this._player = Managers.Players.GetPlayer(playerSlot);
	}

	public bool HasSkipped()
    {
		return this._skipped;
    }

	public IEnumerator HeartInstallCoroutine()
	{
		// The end position is read once here, so a lifebar layout change during the animation is
		// not followed.
		this._heartStartPosition = MathUtils.GetAnchoredPosition(this._canvasRect, this.heartIconStartAnchor);

		// Target for heart animation:
		this._heartEndPosition = this._canvasManager.GetPlayerUI(this._playerSlot).lifebar.GetNewHeartPosition();

		HideModuleMenu(true, 0f);

		this._heartIcon.SetGameObjectActive(true);
		this._heartIcon.ResetScale();
		this._heartIcon.SetPosition(this._heartStartPosition);

		ShowPlayerObtainedText(true);

		this.playerObtainedText.text = string.Format(UIStrings.YouGot, this._playerSlot + 1);
		this.heartNameText.text = StringUtils.Highlight(UIStrings.ExtraHeart);

		// Animate:
		yield return TimeUtils.InterruptibleWait(PreInstallTime, CheckSkipped);

		HideModuleMenu(false, GetInstallTime());

		StartCoroutine(HealthRefillCoroutine());

		yield return TimeUtils.TransitionCoroutine_Frame(MoveHeart, GetInstallTime(), false);

		// Hide heart:
		ShowPlayerObtainedText(false);
		this._heartIcon.SetGameObjectActive(false);

		// The heart is granted only after the animation, so the lifebar gains it once the icon has
		// arrived.
		this._player.AddExtraHeart(true);
		Managers.Haptics.OnMenuCommand(CommandResultEnum.Next, this._playerSlot);

		if (this._player.GetState().extraHearts == 6)
        {
			Managers.Achievements.OnAchievement(AchievementEnum.FullHearts);
		}
	}

	// Private methods

	private void MoveHeart(float factor)
	{
		this._heartIcon.transform.position = MathUtils.Lerp(this._heartStartPosition, this._heartEndPosition, Vector2.one * factor);
		// Shrinks from full size to a quarter as factor goes from 0 to 1.
		this._heartIcon.SetScale(1f - factor * 0.75f);
		ShowPlayerObtainedText(factor < 0.5f);		// Fade out before process of number changing to make transition more pleasing.
	}

	private IEnumerator HealthRefillCoroutine()
	{
		// The health gap is divided by 40 and rounded up; for example, a gap of 50 gives 2 refill
		// steps.
		int missingHearts = Mathf.CeilToInt((this._player.GetMaxHealth() - this._player.GetHealth()) / 40f);
		// One extra interval lets the last refill land before the install time ends. For example,
		// 2 steps over 1 s wait about 0.33 s each and restore at 0.33 s and 0.67 s.
		float healthRefillFrequency = GetInstallTime() / (missingHearts + 1);
		// A realtime wait, so refill pacing is unaffected by the time scale.
		var wait = new WaitForSecondsRealtime(healthRefillFrequency);
		for (int h = 0; h < missingHearts; h++)
        {
			yield return wait;
			this._player.RestoreHealth(DamageConstants.HealthPerHeart);
			Managers.Audio.PlayRepair();
		}
	}

	private float GetInstallTime()
    {
		return (this._skipped) ? SkippedInstallTime : InstallTime;
    }

	private void ShowPlayerObtainedText(bool show)
	{
		this.playerObtainedText.enabled = show;
		this.heartNameText.enabled = show;
	}

	private bool CheckSkipped()
	{
		// Once any button is pressed, the flag stays true for the rest of the sequence.
		this._skipped = this._skipped || Managers.Input.GetAllInputs().IsAnyButtonDown();
		return this._skipped;
	}
}
