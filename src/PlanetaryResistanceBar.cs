/*
 * Shows the remaining planetary resistance as a bar, with an icon along it for each planet event
 * that has a sprite. Start builds the icons from the manager's event list. UpdateResistance
 * rescales the fill and passes the current resistance point count to every icon so each can
 * activate.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlanetaryResistanceBar : Bar
{
	/// <summary>
	/// Small floor added to any nonzero fill, so a nearly depleted bar still shows a sliver.
	/// </summary>
	private const float MinVisibleValue = 0.02f;

	public PlanetaryResistanceBarIcon iconPrefab;
	public Vector2 iconOffset;

	private readonly List<PlanetaryResistanceBarIcon> _icons = new List<PlanetaryResistanceBarIcon>();
	private MapState _mapState;
	private CanvasManager _canvas;
	private PlanetaryResistanceManager _resistanceManager;

	protected override void Initialize()
	{
		base.Initialize();
		_mapState = Managers.MapState;
		_canvas = Managers.Canvas;
		_resistanceManager = Managers.PlanetaryResistance;
	}

	public void Start()
	{
		List<PlanetEvent> events = _resistanceManager.GetEvents();
		for (var i = 0; i < events.Count; i++)
		{
			CreateIcon(events[i]);
		}
	}

	private void CreateIcon(PlanetEvent planetEvent)
	{
		Sprite eventSprite = planetEvent.GetIcon();
		if (eventSprite != null)
		{
			var icon = _canvas.CreateUI(UILayerEnum.ActionUI, iconPrefab);
			icon.transform.SetParent(transform);
			// The event's bar position is a fraction of the bar width. For example, 0.5 on a
			// 200-wide bar puts the icon 100 units right of iconOffset.
			icon.transform.localPosition = iconOffset + new Vector2(_size.x * planetEvent.GetBarPosition(), 0f);
			icon.SetSprite(eventSprite);
			icon.Init(planetEvent.resistancePoints, _mapState.currentResistancePoints);
			_icons.Add(icon);
		}
	}

	public void UpdateResistance()
	{
		// Makes sure the cached manager references exist, even if this is called before the object
		// has initialized itself.
		EnsureInitialized();
		float resistance = _resistanceManager.GetCurrentResistanceFactor();
		if (resistance > 0f)
		{
			// Maps (0,1] onto (0.02/1.02, 1]. For example, 0.01 becomes about 0.0294 and 1 stays
			// 1, while exactly 0 stays empty.
			resistance = (resistance + MinVisibleValue) / (1f + MinVisibleValue);
		}
		SetValue(resistance);
		
		for (var i = 0; i < _icons.Count; i++)
		{
			_icons[i].OnResistancePointsChanged(_mapState.currentResistancePoints);
		}
	}
}
