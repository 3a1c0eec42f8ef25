/*
 * Runs the free-module gift scene. On Start it picks the passive or active pool, randomly for
 * other stage types, builds FreeModuleUI with random gift choices and opens the module menu. Each
 * joining player, other than calsatia-select players, gets a gift choice, and players who join
 * while a gift round runs are queued. Once nobody is still choosing, GiftModuleCoroutine installs
 * each pick in turn into a free slot, then either unlocks menu movement or opens the choice for
 * the queued players.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class ModuleInstallSceneManager : BaseModuleSceneManager
{
	public FreeModuleUI freeModuleUIPrefab;

	private DebugManager _debugManager;
	private FreeModuleUI _freeModuleUI;
	private bool _passiveModules;
	/// <summary>
	/// Players who joined during a gift round and still need the choice UI.
	/// </summary>
	private Queue<int> _playersAwaitingSelection = new Queue<int>();
	/// <summary>
	/// Players whose choice UI is open and who have not picked yet.
	/// </summary>
	private List<int> _playersSelectingGift = new List<int>();
	/// <summary>
	/// Players who have picked and are waiting for their install animation.
	/// </summary>
	private Queue<int> _playersAwaitingGift = new Queue<int>();
	private Coroutine _giftCoroutine;
	/// <summary>
	/// Each player's pick, indexed by player slot.
	/// </summary>
	private ModuleEnum[] _selectedModules = new ModuleEnum[GameConstants.MaxPlayers];

	private static readonly Vector2 ModuleNameAnchor = new Vector2(0.5f, 0.5f);

	protected override void Initialize()
	{
		base.Initialize();
		_debugManager = Managers.Debug;
	}

	public override void OnPlayerCreated(BasePlayer player, SpawnCauseEnum origin)
	{
		base.OnPlayerCreated(player, origin);

		// Calsatia selection players do not get the free module choice.
		if (player is MidGameCalsatiaSelectPlayer) return;

		int playerSlot = player.GetState().playerSlot;
		// While a gift round is running, newcomers wait until it finishes.
		if (_giftCoroutine != null)
		{
			_playersAwaitingSelection.Enqueue(playerSlot);
		}
		else
		{
			InitializeFreeModuleUi(playerSlot);
		}
	}

	protected override void Start()
	{
		// This must be set before the UI is built, because SelectGiftModules reads it.
		_passiveModules = IsPassiveModuleStage();
		_freeModuleUI = _canvasManager.CreateUI<FreeModuleUI>(UILayerEnum.FreeModuleUI, freeModuleUIPrefab);
		_freeModuleUI.Initialize(this, SelectGiftModules(), _passiveModules);
		OpenModuleMenu();
		base.Start();
	}

	/// <summary>
	/// Module stage types fix the pool; any other stage type flips a coin.
	/// </summary>
	private bool IsPassiveModuleStage()
	{
		switch (_gameState.currentStageType)
		{
			case StageTypeEnum.ActiveModule: return false;
			case StageTypeEnum.PassiveModule: return true;
			default: return RandomUtils.Bool();
		}
	}

	private List<ModuleEnum> SelectGiftModules()
	{
		List<ModuleEnum> freeModules = Managers.Module.GetRandomModules(_passiveModules, GameConstants.FreeModuleChoices);
		// The debug manager may change the list before it reaches the UI.
		_debugManager.OverrideFreeModules(freeModules);
		return freeModules;
	}

	private void InitializeFreeModuleUi(int playerSlot)
	{
		// Because the FreeModuleUI prefab has vertical layouts as parents, we have to wait for the next frame
		// to get the proper description panel size for the anchor calculations.
		_freeModuleUI.InitializePlayer(playerSlot);
		// The module menu stays locked while anyone is choosing.
		_moduleMenuManager.EnableMenuMovement(false);
		_playersSelectingGift.Add(playerSlot);
		StartCoroutine(TimeUtils.DoAfterFrames(() => _moduleMenuManager.GetModuleCursor(playerSlot).GetDescription().ClearText(), 1));
	}

	public void FreeModuleSelected(int playerSlot, ModuleEnum module)
	{
		_playersSelectingGift.Remove(playerSlot);
		_playersAwaitingGift.Enqueue(playerSlot);
		_selectedModules[playerSlot] = module;

		// Gifting starts only when no player is still choosing and no round is already running.
		if (_playersSelectingGift.Count == 0 && _giftCoroutine == null)
		{
			_giftCoroutine = StartCoroutine(GiftModuleCoroutine());
		}
	}

	private IEnumerator GiftModuleCoroutine()
	{
		yield return new WaitForEndOfFrame();

		_freeModuleUI.CloseSelectMenu();
		_moduleMenuManager.EnableMenuMovement(false);

		while (_playersAwaitingGift.Count > 0)
		{
			yield return GiftModuleCoroutine(_playersAwaitingGift.Dequeue());
		}

		// Newly queued players get their choice UI, which locks the menu again until they pick.
		if (_playersAwaitingSelection.Count == 0)
		{
			_moduleMenuManager.EnableMenuMovement(true);
		}
		else
		{
			while (_playersAwaitingSelection.Count > 0)
			{
				InitializeFreeModuleUi(_playersAwaitingSelection.Dequeue());
			}
		}

		_giftCoroutine = null;
	}

	private IEnumerator GiftModuleCoroutine(int playerSlot)
	{
		ModuleEnum giftModule = _selectedModules[playerSlot];

		MultiPlayerMenu menu;
		Vector2i coords;
		// Looks for a free slot of the gift's kind; if none exists, nothing is installed for that
		// player.
		ModuleSlot moduleSlot = _moduleMenuManager.GetFreeModuleSlot(playerSlot,
			giftModule.IsPassive(),
			out menu, out coords);

		if (moduleSlot != null)
		{
			_moduleMenuManager.GetModuleCursors().SelectMenu(playerSlot, menu, coords);
			ModuleCursor cursor = _moduleMenuManager.GetModuleCursor(playerSlot);
			cursor.GetDescription().ClearText();
			ModuleOption freeSlotOption = (ModuleOption) menu.GetOption(coords);

			// Copy the layout animation from module install.
			Vector2 dstPosition = cursor.GetDescription().titleComponent.rectTransform.position;

			yield return _freeModuleUI.ModuleInstallAnimationCoroutine(
				playerSlot, giftModule, freeSlotOption.transform.position, dstPosition);

			// The module is set only after the animation, so it appears in the slot as the
			// animation ends.
			moduleSlot.SetModule(giftModule, 0f);
			freeSlotOption.Refresh();
			cursor.UpdateDescription();

			Managers.Haptics.OnMenuCommand(CommandResultEnum.Put, playerSlot);
		}
	}

	public override StageCategoryEnum GetStageCategory()
	{
		return StageCategoryEnum.FreeModule;
	}

	protected override void SetMusic()
	{
		// module install music already started playing
	}
}
