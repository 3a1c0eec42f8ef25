/*
 * Runs the free-module pick screen and the animation that follows it. Initialize must come first:
 * it caches the canvas manager, fades the menu in, feeds the choices to the select menu and
 * creates one reusable icon bound to a private slot. InitializePlayer opens the menu for one
 * player's cursor. ModuleInstallAnimationCoroutine then fills that slot with the gifted module and
 * shows the obtained text. It flies the icon and name to the given end positions while fading the
 * menu back in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class for the free module selection and installation UI.
/// </summary>
public class FreeModuleUI : SafeBehaviour
{
	// Constants

	private const float PreInstallTime = 0.8f;
	private const float InstallTime = 0.6f;

	// Members

	public FreeModuleSelectMenu selectMenu;

	// Animation canvas elements
	public Image middleDarkFilter;
	public Text selectModuleText;
	public Text playerObtainedText;
	public Text moduleNameText;

	public Vector2 moduleIconStartAnchor;
	public Vector2 moduleNameStartAnchor;
	public Vector2 moduleNameEndOffset;

	private CanvasManager _canvasManager;

	private ModuleSlot _giftModuleSlot;
	private ModuleIcon _giftModuleIcon;

	private bool _passiveModules;

	// Public methods

	public void Initialize(ModuleInstallSceneManager sceneManager, List<ModuleEnum> moduleChoices, bool passiveModules)
    {
		this._canvasManager = Managers.Canvas;
		this._passiveModules = passiveModules;

		HideModuleMenu(false, 0f);

		this.selectMenu.SetSceneManager(sceneManager);
		this.selectMenu.SetGameObjectActive(false);
		this.selectMenu.SetModuleChoices(moduleChoices);

		// A slot with no slot type or form, used only to hold the gifted module for display.
		this._giftModuleSlot = new ModuleSlot(ModuleLocationEnum.Cursor, ModuleSlotType.None, FormType.None);
		this._giftModuleIcon = this._canvasManager.CreateUI<ModuleIcon>(UILayerEnum.FreeModuleUI, Managers.Module.moduleIconPrefab, true);
		this._giftModuleIcon.SetModuleSlot(this._giftModuleSlot);

		this._rectTransform = this._canvasManager.GetComponent<RectTransform>();
	}

	public void InitializePlayer(int playerSlot)
    {
		((FreeModuleSelectCursor)this.selectMenu.cursors.GetCursor(playerSlot)).SetPassiveModuleCursor(this._passiveModules);

		HideModuleMenu(true, 0f);
		this.selectMenu.SetGameObjectActive(true);
		this.selectMenu.cursors.EnableMovement(playerSlot, true);

		this.selectModuleText.text = (this._passiveModules) ? ModuleStrings.SelectPassiveModule : ModuleStrings.SelectActiveModule;

		this.selectModuleText.enabled = true;
		this.playerObtainedText.enabled = false;
		this.moduleNameText.enabled = false;
	}

	public void CloseSelectMenu()
    {
		this.selectMenu.SetGameObjectActive(false);
	}

	public void HideModuleMenu(bool hide, float transitionTime)
    {
		// hide fades the module menu filter out and the middle dark filter in; false does the
		// reverse.
		this._canvasManager.CrossFadeMenuFilter(MenuTypeEnum.Module, hide ? 0f : 1f, transitionTime);

		this.middleDarkFilter.CrossFadeAlpha(hide ? 1f : 0f, transitionTime, true);
	}

	public IEnumerator ModuleInstallAnimationCoroutine(int playerSlot, ModuleEnum giftModule, Vector2 iconEndPosition, Vector2 nameEndPosition)
	{
		HideModuleMenu(true, 0f);

		// Prepare module icon:
		this._giftModuleIcon.SetGameObjectActive(true);
		this._giftModuleIcon.SetScale(2f);
		this._giftModuleSlot.SetModule(giftModule);

		Vector2 iconStartPosition = MathUtils.GetAnchoredPosition(this._rectTransform, this.moduleIconStartAnchor);
		this._giftModuleIcon.transform.position = iconStartPosition;

		this._giftModuleIcon.Refresh();

		// Prepare module text:
		this.selectModuleText.enabled = false;
		this.playerObtainedText.enabled = true;
		// Slots are zero-based, so slot 0 reads as player 1.
		this.playerObtainedText.text = string.Format(UIStrings.YouGot, playerSlot + 1);

		Vector2 nameStartPosition = MathUtils.GetAnchoredPosition(this._rectTransform, this.moduleNameStartAnchor);

		this.moduleNameText.enabled = true;
		this.moduleNameText.transform.position = nameStartPosition;
		this.moduleNameText.text = StringUtils.Highlight(this._giftModuleSlot.GetName());
		this.moduleNameText.ResetScale();

		// Callers pass the target name position, and the configured offset is added here.
		nameEndPosition += this.moduleNameEndOffset;

		// Animate:
		yield return new WaitForSeconds(PreInstallTime);

		HideModuleMenu(false, InstallTime);

		this.playerObtainedText.enabled = false;

		// t rises by deltaTime / 0.6 each frame, so the move lasts about 0.6 s. Over that time the
		// icon shrinks from scale 2 to 1 and the name from 1 to 0.5. The loop stops before t
		// reaches 1, so the last drawn frame is just short of the endpoints.
		for (float t = 0f; t < 1f; t += Time.deltaTime / InstallTime)
		{
			this._giftModuleIcon.transform.position = MathUtils.Lerp(iconStartPosition, iconEndPosition, Vector2.one * t);
			this.moduleNameText.transform.position = MathUtils.Lerp(nameStartPosition, nameEndPosition, Vector2.one * t);
			this._giftModuleIcon.SetScale(2f - t);
			this.moduleNameText.transform.localScale = Vector3.one * (1f - .5f * t);

			yield return new WaitForEndOfFrame();
		}

		// Clearing the texts and hiding the icon leaves the shared icon ready for the next player.
		this.playerObtainedText.text = string.Empty;
		this.moduleNameText.text = string.Empty;
		this._giftModuleIcon.SetGameObjectActive(false);
	}
}
