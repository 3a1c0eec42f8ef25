/*
 * Shows a press-start prompt where the next player's HUD would appear, and refreshes it whenever a
 * player is created. It hides the prompt once the player count reaches the maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class PressStartToJoinDisplay : SafeBehaviour
{
	public float secondRowPlayersYOffset = -0.5f;

	public Text text;
	public Image border;

	private Vector2 _baseAnchor;

	protected override void Initialize()
	{
		base.Initialize();
		var rect = GetComponent<RectTransform>();
		// The base anchor is the midpoint of the anchor range, captured once so later offsets
		// never build up.
		_baseAnchor = (rect.anchorMin + rect.anchorMax) / 2f;
		text.text = UIStrings.PressStart;
	}

	private void OnEnable()
	{
		Managers.Event.onPlayerCreated += OnPlayerCreated;
		Refresh();
	}

	private void OnDisable()
	{
		if (!GameFlowManager.IsSceneClosing())
		{
			Managers.Event.onPlayerCreated -= OnPlayerCreated;
		}
	}

	private void OnPlayerCreated(BasePlayer player, SpawnCauseEnum origin)
	{
		Refresh();
	}

	private void Refresh()
	{
		int playerCount = Managers.GameState.GetPlayerCount(true);
		if (playerCount >= GameConstants.MaxPlayers)
		{
			Show(false);
			return;
		}

		Show(true);

		// The prompt goes where slot number playerCount sits in PlayerUI. Counts of 2 and up shift
		// it down by secondRowPlayersYOffset, and odd counts pass true to SetAnchor. For example,
		// 3 players puts it lower with the flag set.
		var anchorOffset = new Vector2(0f, playerCount < 2 ? 0f : secondRowPlayersYOffset);
		SetAnchor(_baseAnchor + anchorOffset, playerCount % 2 != 0);
	}

	private void Show(bool show)
	{
		text.enabled = show;
		border.enabled = show;
	}
}
