/*
 * Assembles one player's corner HUD from portrait, health, ultimate, energy, ammo, module and
 * eject displays, stacked in a fixed order by two positioners. Initialize registers each display
 * once with its line rule. The setters for activity, UI type, energy use and ammo info each end in
 * Refresh, which first sets which displays are shown and then lays out only the visible ones. The
 * player slot picks the corner: odd slots flip their displays and anchor left, and slots 2 and up
 * use a lower row.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerUI : SafeBehaviour
{
	private const int MaxAmmoTypes = 2;

	/// <summary>
	/// Pairs a display with its layout rule: whether it starts a new line or continues the previous
	/// one, and whether it is stacked by the bottom positioner.
	/// </summary>
	private class DisplayAndPosition
	{
		public BaseDisplay display;
		public DisplayPositioner.DisplayRelativePosition position;
		public bool bottom;
		public DisplayAndPosition(BaseDisplay display, DisplayPositioner.DisplayRelativePosition position, bool bottom)
		{
			this.display = display;
			this.position = position;
			this.bottom = bottom;
		}
	}

	[Tooltip("Scale to use when there's 3 or 4 player UIs active.")]
	public float smallScale = 0.7f;

	public IconTextDisplay guiDisplayPrefab;

	public PortraitDisplay portrait;
	public Lifebar lifebar;
	public Bar energyBar;
	public UltimateBar ultimateBar;
	public ActiveModulesDisplay activeModulesDisplay;
	public PassiveModulesDisplay passiveModulesDisplay;
	public EjectDisplay ejectDisplay;

	private readonly List<DisplayAndPosition> _displays = new List<DisplayAndPosition>();
	private readonly List<IconTextDisplay> _ammoDisplays = new List<IconTextDisplay>();

	private RectTransform _rect;
	private int _playerSlot;
	private bool _active;
	private PlayerUIType _uiType;
	private bool _usesEnergy;
	private AmmoInfo[] _ammoInfo;

	private readonly DisplayPositioner _topPositioner = new DisplayPositioner();
	private readonly  DisplayPositioner _bottomPositioner = new DisplayPositioner();
	
	protected override void Initialize()
	{
		base.Initialize();
		_rect = (RectTransform) transform;

		// note that layouts work based on the display position and the order in which the displays are added

		// line 1
		AddDisplay(portrait);
		AddDisplay(lifebar, position: DisplayPositioner.DisplayRelativePosition.SameLine);

		// line 2
		AddDisplay(ultimateBar);

		// line 3
		AddDisplay(energyBar);

		// line 4-5
		for (var i = 0; i < MaxAmmoTypes; i++)
		{
			// Exactly MaxAmmoTypes ammo displays are created from the prefab, so ammo indexes 0
			// and 1 are valid for SetAmmo and GetAmmoCounterPosition.
			_ammoDisplays.Add(Instantiate(guiDisplayPrefab, transform));
			AddDisplay(_ammoDisplays[i]);
		}	

		// line 6
		AddDisplay(activeModulesDisplay);

		// line 7 / eject display top
		AddDisplay(ejectDisplay);

		// line 8
		AddDisplay(passiveModulesDisplay, position: DisplayPositioner.DisplayRelativePosition.SameLine);

		// refresh all display states and position
		Refresh();

		Managers.Event.onPlayerUIScaleChanged += OnPlayerUIScaleChanged;
	}

	public void SetPlayerSlot(int playerSlot)
	{
		// Initialization must run first, because UpdatePosition walks the display list it builds.
		EnsureInitialized();
		_playerSlot = playerSlot;

		activeModulesDisplay.SetPlayerSlot(playerSlot);
		passiveModulesDisplay.SetPlayerSlot(playerSlot);

		UpdatePosition();
	}

	private void UpdatePosition()
	{
		float uiScale = Managers.UI.GetPlayerUIScale() == PlayerUIScaleEnum.ThreeOrFourPlayers ? smallScale : 1f;
		this.SetScale(uiScale);

		// Odd slots such as 1 and 3 are the left-side players: their displays are flipped and the
		// flag is passed to SetAnchors. Slots 0 and 2 are not flipped.
		bool inLeftSide = _playerSlot % 2 == 1;
        for (var i = 0; i < _displays.Count; i++)
		{
			_displays[i].display.SetFlipped(inLeftSide);
		}

		Vector2 yAnchor = new Vector2(0f, CalculateYAnchor());
		SetAnchors(yAnchor, yAnchor, false, inLeftSide);

		Refresh();
	}

	private float CalculateYAnchor()
	{
		// The row count always comes out as 2, so slots 0 and 1 anchor at y=1 and slots 2 and 3 at
		// y=0.5.
		int rows = Mathf.Max(1, Mathf.CeilToInt(2f));
		int rowNo = _playerSlot / 2;
		return 1f - rowNo / (float)rows;
	}

    public void OnPop(PlayerUIType uiType)
	{
		// Reuse from the pool clears energy use and ammo info, so the owner has to call
		// SetUsesEnergy and SetAmmoInfo again after popping.
		_active = true;
		_uiType = uiType;
		_usesEnergy = false;
		_ammoInfo = null;

		Refresh();
	}

	public void SetPlayer(BasePlayer player)
	{
		portrait.SetPlayer(player);
		ultimateBar.SetPlayer(player);

		// Module displays bind only to ActionPlayer instances; any other player leaves them as
		// they were.
		var actionPlayer = player as ActionPlayer;
		if (actionPlayer != null)
		{
            activeModulesDisplay.SetPlayer(actionPlayer);
            passiveModulesDisplay.SetPlayer(actionPlayer);
        }

        Refresh();
	}

	private void AddDisplay(BaseDisplay display, bool bottom = false, DisplayPositioner.DisplayRelativePosition position = DisplayPositioner.DisplayRelativePosition.NextLine)
	{
		_displays.Add(new DisplayAndPosition(display, position, bottom));
	}

	public void SetActive(bool active)
	{
		_active = active;
		Refresh();
	}

	public void Refresh()
	{
		UpdateDisplayVisibility();
		PositionDisplays();
	}

	private void UpdateDisplayVisibility()
	{
		if (!_active)
		{
			// An inactive UI clears its lifebar hearts before being hidden.
			lifebar.ClearHearts();
		}

		// UI type None shows nothing, any other type shows the portrait and lifebar, and only Full
		// shows the rest. The energy bar also needs SetUsesEnergy(true).
		bool minimalUIActive = _active && _uiType != PlayerUIType.None;
		bool fullUIActive = _active && _uiType == PlayerUIType.Full;

		portrait.SetGameObjectActive(minimalUIActive);
		lifebar.SetGameObjectActive(minimalUIActive);

		ultimateBar.SetGameObjectActive(fullUIActive);
		energyBar.SetGameObjectActive(fullUIActive && _usesEnergy);

		activeModulesDisplay.SetGameObjectActive(fullUIActive);
		passiveModulesDisplay.SetGameObjectActive(fullUIActive);
		ejectDisplay.SetGameObjectActive(fullUIActive);
		if (fullUIActive)
		{
			ejectDisplay.Refresh();
		}

		int i;
		// Ammo info must hold at most MaxAmmoTypes entries, one per ammo display.
		if (_ammoInfo != null && _ammoInfo.Length > 0)
		{
			for (i = 0; i < _ammoInfo.Length; i++)
			{
				_ammoDisplays[i].SetGameObjectActive(fullUIActive);
				_ammoDisplays[i].SetIcon(_ammoInfo[i].icon);
			}
		}

		// Ammo displays beyond the given ammo types are hidden. For example, one ammo type leaves
		// display 1 hidden.
		for (i = _ammoInfo.SafeLength(); i < MaxAmmoTypes; i++)
		{
			_ammoDisplays[i].SetGameObjectActive(false);
		}
	}

	private void PositionDisplays()
	{
		// Both positioners restart each refresh, from the rect's top and bottom edges (half its
		// height either side of centre). The layout is rebuilt in registration order.
		_topPositioner.Initialize(new Vector2(0f, _rect.rect.height / 2f));
		_bottomPositioner.Initialize(new Vector2(0f, -_rect.rect.height / 2f), true);

		for (var i = 0; i < _displays.Count; i++)
		{
			// Hidden displays are skipped, so they are not placed on any line.
			if (_displays[i].display.gameObject.activeInHierarchy)
			{
				if (_displays[i].bottom)
				{
					_bottomPositioner.PositionDisplay(_displays[i].display, _displays[i].position);
				}
				else
				{
					_topPositioner.PositionDisplay(_displays[i].display, _displays[i].position);
				}
			}
		}
	}

	public void SetUsesEnergy(bool usesEnergy)
	{
		_usesEnergy = usesEnergy;
		Refresh();
	}

	public void SetAmmoInfo(AmmoInfo[] ammoInfo)
	{
		_ammoInfo = ammoInfo;
		Refresh();
	}

	public void SetAmmo(int ammoType, int currentAmmo, int maxAmmo)
	{
		// Shown as current/max, for example 3/10. ammoType must be 0 or 1.
		_ammoDisplays[ammoType].SetText(currentAmmo + "/" + maxAmmo);
	}

	public void SetEjectMode(EjectModeEnum mode)
	{
		ejectDisplay.SetEjectMode(mode);
	}

	public void SetEjectCountdown(float cooldown, float maxCooldown)
	{
		ejectDisplay.SetEjectCountdown(cooldown, maxCooldown);
	}

	public ModuleIcon GetModuleIcon(int formIndex, int moduleIndex, bool passive)
	{
		if (passive)
		{
			return passiveModulesDisplay.GetModuleIcon(formIndex, moduleIndex);
		}

		return activeModulesDisplay.GetModuleIcon(formIndex, moduleIndex);
	}

	public void UpdateModules()
	{
		passiveModulesDisplay.UpdateModules();
		activeModulesDisplay.UpdateModules();
	}

	public Vector2 GetAmmoCounterPosition(int ammoType)
	{
		return _ammoDisplays[ammoType].textDisplay.GetPosition();
	}

	public void OnShapeshift()
	{
		activeModulesDisplay.OnShapeshift();
		passiveModulesDisplay.OnShapeshift();
	}

	private void OnPlayerUIScaleChanged(PlayerUIScaleEnum scale)
	{
		// A scale change reruns positioning, so the new scale and anchors take effect.
		UpdatePosition();
	}
}
