/*
 * Reads debug keyboard shortcuts each frame and applies them to players, the current scene and the
 * debug manager. Managers that only exist in some scenes are fetched optionally in the constructor
 * and may be null. Each group of hotkeys is therefore guarded: player hotkeys need a players
 * manager, action-scene hotkeys a target manager, and map hotkeys a map scene manager.
 */
using UnityEngine;

public class DebugHotkeysHandler
{
	public DebugHotkeysHandler()
	{
		_sceneManager = Managers.Scene;
		_debugManager = Managers.Debug;
		_inputManager = Managers.Input;

		if ( _sceneManager is MapSceneManager )
		{
			_mapSceneManager = (MapSceneManager)_sceneManager;
		}

		_playersManager = Managers.GetManager<PlayersManager>( false );
		_targetManager = Managers.GetManager<TargetManager>( false );
		_enemyManager = Managers.GetManager<EnemyManager>( false );
		_structureManager = Managers.GetManager<StructureManager>( false );
		_moduleMenuManager = Managers.GetManager<ModuleMenuManager>( false );

		_allInputs = _inputManager.GetAllInputs();
	}

	private const KeyCode Hotkey_NewPlayer = KeyCode.N;
	private const KeyCode Hotkey_ToggleMusic = KeyCode.M;
	private const KeyCode Hotkey_ToggleUI = KeyCode.U;
	private const KeyCode Hotkey_CycleCRTFilter = KeyCode.F;

	private const KeyCode Hotkey_AddScrap = KeyCode.X;
	private const KeyCode Hotkey_AddCores = KeyCode.C;
	private const KeyCode Hotkey_AddUltimateCharge = KeyCode.V;
	private const KeyCode Hotkey_DestroyEnemy = KeyCode.Alpha5;
	private const KeyCode Hotkey_DestroyStructure = KeyCode.Alpha6;
	private const KeyCode Hotkey_HurtAllEnemies = KeyCode.Alpha7;
	private const KeyCode Hotkey_Spawn = KeyCode.Alpha8;
	private const KeyCode Hotkey_ShapeshiftEnemies = KeyCode.Alpha9;

	/// <summary>
	/// These reuse Alpha5 and Alpha6 from the enemy and structure hotkeys; ProcessHotkeys runs
	/// either the action-scene set or the map set, never both.
	/// </summary>
	private const KeyCode Hotkey_DestroyStage = KeyCode.Alpha5;
	private const KeyCode Hotkey_SkipTurn = KeyCode.Alpha6;

	private BaseSceneManager _sceneManager;
	private DebugManager _debugManager;
	private PlayersManager _playersManager;
	private MapSceneManager _mapSceneManager;
	private TargetManager _targetManager;
	private EnemyManager _enemyManager;
	private StructureManager _structureManager;
	private PlayerInputManager _inputManager;
	private ModuleMenuManager _moduleMenuManager;
	private AllInputs _allInputs;

	/// <summary>
	/// Managed entirely by InputManager so it can check a list of key presses, raised every frame.
	///
	/// Key commands will be processed first, unless they are overriden by other input processors.
	/// For instance, KeyCode.F is also Power Up for player 1, so that command would be enabled by default
	/// and this command would not.
	/// </summary>
	public void ProcessHotkeys()
	{
		if ( _playersManager != null )
		{
			if ( Input.GetKeyDown( Hotkey_NewPlayer ) )
			{
				_playersManager.StartPlayer( InputMethodEnum.Keyboard );
			}

			var players = _playersManager.GetPlayers();
			for ( var i = 0; i < players.Count; i++ )
			{
				if ( players[ i ] != null && players[ i ].IsActive() )
				{
					ProcessPlayerHotkeys( players[ i ] );
				}
			}
		}

		// GetKey rather than GetKeyDown, so holding the key adds one per frame, and ShiftAmount
		// makes it subtract while shift is held.
		if ( Input.GetKey( Hotkey_AddScrap ) )
		{
			_sceneManager.AddScrap( ShiftAmount( 1 ) );
		}
		if ( Input.GetKey( Hotkey_AddCores ) )
		{
			_sceneManager.AddCores( ShiftAmount( 1 ) );
		}

		// Player and frame-independent hotkeys
		if ( Input.GetKeyDown( Hotkey_ToggleMusic ) )
		{
			Managers.Music.EnableMusic( !Managers.Preferences.IsMusicEnabled() );
		}

		if ( Input.GetKeyDown( Hotkey_CycleCRTFilter ) )
		{
			Managers.Preferences.SetCRTMode( Managers.Preferences.GetCRTMode().Skip( 1 ) );
		}

		if ( Input.GetKeyDown( Hotkey_ToggleUI ) )
		{
			_debugManager.ToggleFlag( DebugFlagEnum.HideUI );
		}

		var debugMenu = _allInputs.DequeueButton( InputActionEnum.DebugMenu );
		if ( debugMenu != null )
		{
			_debugManager.ToggleDebugMenu();
		}

		// A target manager marks an action scene; the map hotkeys only run when there is none.
		if ( _targetManager != null )
		{
			ProcessActionSceneHotkeys();
		}
		else if ( _mapSceneManager != null )
		{
			ProcessMapHotkeys();
		}
	}

	private void ProcessPlayerHotkeys( BasePlayer player )
	{
		int slot = player.GetState().playerSlot;
		// Player slots map to number keys from 1 upward, so slot 0 is Alpha1 and slot 1 is Alpha2.
		// With left shift held the player dies instantly; otherwise it takes debug damage.
		if ( Input.GetKeyDown( KeyCode.Alpha1 + slot ) )
		{
			if ( Input.GetKey( KeyCode.LeftShift ) )
			{
				player.InstantKill();
			}
			else
			{
				player.DebugHurt();
			}
		}

		// Add Ultimate Debug
		if ( Input.GetKey( Hotkey_AddUltimateCharge ) ||
			 player.GetInput().IsChordDown( InputActionEnum.Melee, InputActionEnum.Ranged ) )
		{
			player.AddUltimateCharge( ShiftAmount( 10 ) );
		}

		if ( _moduleMenuManager != null )
		{
			var moduleCursors = _moduleMenuManager.GetModuleCursors();
			if ( moduleCursors != null )
			{
				// The cursor is looked up by the player's own slot and is refreshed only when a
				// module hotkey actually changed its module.
				var moduleCursor = (ModuleCursor)moduleCursors.GetCursor( slot );
				if ( ProcessModuleHotkeys( player, moduleCursor.GetModuleSlot() ) )
				{
					moduleCursor.Refresh();
				}
			}
		}
	}
	
	private void ProcessActionSceneHotkeys()
	{
		if ( Input.GetKeyDown( Hotkey_DestroyEnemy ) )
		{
			_targetManager.DebugDestroyTarget();
		}

		if ( Input.GetKeyDown( Hotkey_DestroyStructure ) )
		{
			_structureManager.DebugDestroyStructure();
		}

		if ( Input.GetKeyDown( Hotkey_Spawn ) )
		{
			_debugManager.SpawnObjectOnPlayers();
		}
		if ( Input.GetKeyDown( Hotkey_HurtAllEnemies ) )
		{
			var targets = Managers.Target.GetTargets( FactionEnum.Players, TargetTypeEnum.Actor );
			// Iterating from the end keeps the loop valid if hurting a target removes it from the
			// list.
			for ( var i = targets.Count - 1; i >= 0; i-- )
			{
				DamageUtils.DebugHurt( targets[ i ] );
			}
		}

		if ( Input.GetKeyDown( Hotkey_ShapeshiftEnemies ) )
		{
			var enemies = _enemyManager.GetEnemies();
			foreach ( var enemy in enemies )
			{
				if ( enemy.CanShapeshift( true ) )
				{
					enemy.ShapeshiftNext();
				}
			}
		}
	}

	private void ProcessMapHotkeys()
	{
		if ( Input.GetKeyDown( Hotkey_DestroyStage ) )
		{
			_mapSceneManager.DebugDestroyStage();
		}
		if ( Input.GetKeyDown( Hotkey_SkipTurn ) )
		{
			_mapSceneManager.DebugSkipTurn();
		}
	}

	public bool ProcessModuleHotkeys( BasePlayer player, ModuleSlot moduleSlot )
	{
		bool changed = false;
		// Module1 steps to the previous module and Module2 to the next. Because of the else-if,
		// Module2 is only checked when no Module1 press was dequeued, so one call changes the
		// module at most once.
		if ( _debugManager.AreDebugHotkeysEnabled() )
		{
			if ( player.GetInput().DequeueButton( InputActionEnum.Module1 ) != null )
			{
				moduleSlot.SetModule( moduleSlot.GetModule().Prev() );
				changed = true;
			}
			else if ( player.GetInput().DequeueButton( InputActionEnum.Module2 ) != null )
			{
				moduleSlot.SetModule( moduleSlot.GetModule().Next() );
				changed = true;
			}
		}

		return changed;
	}

	private int ShiftAmount( int amount )
	{
		if ( Input.GetKey( KeyCode.LeftShift ) ||
			 Input.GetKey( KeyCode.RightShift ) )
		{
			// Flipping the sign lets the same hotkeys take resources or charge away: 10 becomes
			// -10 while either shift key is held.
			amount *= -1;
		}
		return amount;
	}
}
