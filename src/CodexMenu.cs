/*
 * Codex hub menu. On Start it builds one sub-menu per codex section on the menu UI layer, then
 * adds an icon option leading to each section, plus a credits entry and a back entry. The
 * sub-menus must exist before the options, because each NextMenuCommand is handed its sub-menu
 * reference when it is created. Refresh cascades only to sub-menus already built, so a refresh
 * that arrives before Start does not fail on null fields.
 */
using UnityEngine;

public class CodexMenu : SubMenu
{
	public IconOption iconOptionPrefab;
	public TextMenuOption textOptionPrefab;

	public ModuleCodexMenu moduleCodexMenuPrefab;
	public EnemyCodexMenu enemyCodexMenuPrefab;
	public HazardCodexMenu hazardCodexMenuPrefab;
	public MusicTestMenu musicTestMenuPrefab;
	public RunHistoryMenu runHistoryMenuPrefab;
	public AchievementsMenu achievementsMenuPrefab;
	public ArtworkSelectMenu artworkMenuPrefab;

	public Sprite tutorialsIcon;
	public Sprite moduleCodexIcon;
	public Sprite enemyCodexIcon;
	public Sprite hazardCodexIcon;
	public Sprite artworkIcon;
	public Sprite runHistoryIcon;
	public Sprite achievementsIcon;
	public Sprite musicTestIcon;
	public Sprite creditsIcon;
	public Sprite exitIcon;

	// Sub-menus
	private TutorialSelectMenu _tutorialMenu;
	private ModuleCodexMenu _moduleCodexMenu;
	private EnemyCodexMenu _enemyCodexMenu;
	private HazardCodexMenu _hazardCodexMenu;
	private MusicTestMenu _musicTestMenu;
	private RunHistoryMenu _runHistoryMenu;
	private AchievementsMenu _achievementsMenu;
	private ArtworkSelectMenu _artworkMenu;

	/// <summary>
	/// Both creation steps run before base.Start, so the options already exist when the base menu
	/// starts.
	/// </summary>
	protected override void Start()
	{
		CreateSubMenus();
		CreateOptions();
		base.Start();
	}

	private void CreateSubMenus()
	{
		// The tutorial menu comes from the tutorial manager rather than from a prefab field on
		// this menu.
		_tutorialMenu = Managers.Tutorial.CreateTutorialSelectMenu();
		_moduleCodexMenu = _canvasManager.CreateUI(UILayerEnum.Menu, moduleCodexMenuPrefab, false, false);
		_enemyCodexMenu = _canvasManager.CreateUI(UILayerEnum.Menu, enemyCodexMenuPrefab, false, false);
		_hazardCodexMenu = _canvasManager.CreateUI(UILayerEnum.Menu, hazardCodexMenuPrefab, false, false);
		_musicTestMenu = _canvasManager.CreateUI(UILayerEnum.Menu, musicTestMenuPrefab, false, false);
		_runHistoryMenu = _canvasManager.CreateUI(UILayerEnum.Menu, runHistoryMenuPrefab, false, false);
		_achievementsMenu = _canvasManager.CreateUI(UILayerEnum.Menu, achievementsMenuPrefab, false, false);
		_artworkMenu = _canvasManager.CreateUI(UILayerEnum.Menu, artworkMenuPrefab, false, false);
	}

	private void CreateOptions()
	{
		// Options are added in this sequence, which differs from the order in which the sub-menu
		// fields are declared.
		AddOptionFromPrefab(iconOptionPrefab, new NextMenuCommand(this, _tutorialMenu, tutorialsIcon));
		AddOptionFromPrefab(iconOptionPrefab, new NextMenuCommand(this, _achievementsMenu, achievementsIcon));
		AddOptionFromPrefab(iconOptionPrefab, new NextMenuCommand(this, _moduleCodexMenu, moduleCodexIcon));
		AddOptionFromPrefab(iconOptionPrefab, new NextMenuCommand(this, _runHistoryMenu, runHistoryIcon));
		AddOptionFromPrefab(iconOptionPrefab, new NextMenuCommand(this, _artworkMenu, artworkIcon));
		AddOptionFromPrefab(iconOptionPrefab, new NextMenuCommand(this, _enemyCodexMenu, enemyCodexIcon));
		AddOptionFromPrefab(iconOptionPrefab, new NextMenuCommand(this, _hazardCodexMenu, hazardCodexIcon));
		AddOptionFromPrefab(iconOptionPrefab, new NextMenuCommand(this, _musicTestMenu, musicTestIcon));
		// Credits can be opened only when the codex was reached from the main menu. Otherwise the
		// command is wrapped in a DisabledCommand that carries the disabled-state description.
		BaseCommand seeCreditsCommand = new SeeCreditsCommand(creditsIcon);
		if (!IsFromMainMenu()) seeCreditsCommand = new DisabledCommand(seeCreditsCommand, MenuStrings.SeeCreditsDescription_Disabled);
		AddOptionFromPrefab(iconOptionPrefab, seeCreditsCommand);
		// The back entry closes the list and exits this menu through BackCommand.
		AddOptionFromPrefab(iconOptionPrefab, new BackCommand(this, exitIcon));
	}

	public override void Refresh()
	{
		base.Refresh();
		if (_tutorialMenu != null) _tutorialMenu.Refresh();
		if (_moduleCodexMenu != null) _moduleCodexMenu.Refresh();
		if (_enemyCodexMenu != null) _enemyCodexMenu.Refresh();
		if (_hazardCodexMenu != null) _hazardCodexMenu.Refresh();
		if (_musicTestMenu != null) _musicTestMenu.Refresh();
		if (_runHistoryMenu != null) _runHistoryMenu.Refresh();
		if (_achievementsMenu != null) _achievementsMenu.Refresh();
	}

	public override MenuTypeEnum GetMenuType()
	{
		return MenuTypeEnum.Codex;
	}
}
