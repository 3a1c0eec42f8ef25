/*
 * Base class for grid menus. Subclasses add options to _options, and on Start or the first Update
 * the list is laid out once on a grid _columns wide, after which the selection is reset. Ordinals
 * map to grid coordinates row by row. MoveStep walks the grid through LoopPosition and lets
 * options redirect the cursor. Action hooks such as Exit and OnConfirmation log an error unless a
 * subclass overrides them, and enabling or disabling a menu toggles the canvas dark filter.
 */
using System;
using UnityEngine;

public abstract class BaseMenu : Preloadable
{
	protected GameState _gameState;
	protected PoolManager _pool;
	protected CanvasManager _canvasManager;
	protected BaseSceneManager _sceneManager;
    protected TutorialManager _tutorialManager;

	/// <summary>
	/// _columns is never assigned in this class. It needs a value above zero before positioning,
	/// since UpdateRowsAmount and OrdinalToCoords divide by it.
	/// </summary>
	protected int _columns;
	protected int _rows;
	/// <summary>
	/// Set once PositionOptions finishes; while it is false, Start and every Update retry the
	/// layout.
	/// </summary>
	protected bool _optionsPositioned;
	protected System.Collections.Generic.List<BaseMenuOption> _options = new System.Collections.Generic.List<BaseMenuOption>();

	protected override void Initialize()
	{
		base.Initialize();
		_gameState = Managers.GameState;
		_sceneManager = Managers.Scene;
		_canvasManager = Managers.Canvas;
        _tutorialManager = Managers.Tutorial;
        _pool = Managers.Pool;
	}

	protected virtual void Start()
	{
		EnsureOptionsPositioned();
	}

	protected virtual void Update()
	{
		EnsureOptionsPositioned();
	}

	public void EnsureOptionsPositioned()
	{
		// ResetSelection runs only right after a fresh layout, so the selection is rebuilt once
		// the options have coordinates.
		if (!_optionsPositioned)
		{
			PositionOptions();
			ResetSelection();
		}
	}
    
	protected virtual void PositionOptions()
	{
		UpdateRowsAmount();

		for (int i = 0; i < _options.Count; i++)
		{
			if (_options[i] != null)
			{
                ChildOptionToMenu(_options[i]);
				PositionOption(_options[i], i, GetAnchorOffset(OrdinalToCoords(i)));
			}
		}
        
        _optionsPositioned = true;
		Refresh();
	}

	public virtual Vector2 GetAnchorOffset(Vector2i position)
	{
		return Vector2.zero;
	}

	protected virtual void ResetSelection()
	{
	}

	public abstract MenuTypeEnum GetMenuType();
	public abstract void UpdateDescription();

	public int GetRowCount()
	{
		return _rows;
	}

	public int GetColumnCount()
	{
		return _columns;
	}

	/// <summary>
	/// Ceiling division: 7 options over 3 columns gives 2 full rows, plus 1 row for the remainder,
	/// so 3 rows.
	/// </summary>
	private void UpdateRowsAmount()
	{
		_rows = _options.Count / _columns;
		if (_options.Count % _columns != 0)
		{
			_rows++;
		}
	}

	protected virtual void ChildOptionToMenu(BaseMenuOption option)
	{
		option.transform.SetParent(transform, false);
	}
    
	public virtual void Refresh()
	{
		foreach (var option in _options)
		{
			if (option != null)
			{
				option.Refresh();
			}
		}
	}

    /*************
	 * Navigator *
     *************/

	public Vector2i OrdinalToCoords(int position)
	{
		// Row-major layout: with 3 columns, ordinal 7 gives x = 7 % 3 = 1 and y = (7 - 1) / 3 = 2.
		// CoordsToOrdinal reverses this as 1 + 2 × 3.
		var coord = new Vector2i(position % _columns, 0);
		coord.y = (position - coord.x) / _columns;
		return coord;
	}

	public int CoordsToOrdinal(Vector2i coordinates, bool logIfOutOfBounds = true)
	{
		int value = coordinates.x + (coordinates.y * _columns);
		if (logIfOutOfBounds)
		{
			if (value < 0 || value >= _options.Count)
			{
				Log.Err(string.Format("Coordinates {0} outside menu bounds (0,0), ({1},{2}).", coordinates, _columns - 1, _rows - 1));
			}
		}
		return value;
	}

	public virtual bool CanMove()
	{
		return _sceneManager.GetPlayState().AllowsMenuMovement() && !_tutorialManager.IsTutorialOpen();
    }

	public virtual bool IsValidOption(int ordinal, int playerSlot)
	{
		return IsValidOption(OrdinalToCoords(ordinal), playerSlot);
	}

	public bool IsValidOption(Vector2i position, int playerSlot)
	{
		// The grid bounds and the option count come first, so GetOption is only called for positions
		// that hold an option (the last row may be partly filled).
		return position.IsWithinBounds(Vector2i.zero, new Vector2i(_columns, _rows)) &&
			   CoordsToOrdinal(position, false) < _options.Count &&
			   GetOption(position) != null && GetOption(position).IsSelectable(playerSlot);
    }

	public BaseMenuOption GetOption(Vector2i position)
	{
        EnsureInitialized();
		return _options[CoordsToOrdinal(position)];
	}

	public BaseMenuOption GetOption(int position)
	{
		return _options[position];
	}

	public Vector2i MoveStep(Vector2i position, Vector2i movement, int playerSlot)
	{
        Vector2i startPosition = position;
        // The step is applied once and then passed through LoopPosition. If the landing cell is
        // not a valid option, the loop below never runs and that position is returned as is.
        position += movement;
        position = LoopPosition(position);

		var done = false;
		var lastPosition = position;
		while (IsValidOption(position, playerSlot) && !done)
		{
			// Redirect may rewrite position and returns true when it did. The new cell is then
			// looped and checked again, so chained redirects are followed until an option declines
			// to redirect.
			if (GetOption(position).Redirect(ref position, movement))
			{
				position = LoopPosition(position);
				// lastPosition holds the first landing cell, so a redirect chain that comes back
				// to it counts as a cycle. The error is logged, and the move is cancelled by
				// returning the start position.
				if (position == lastPosition)
				{
					Log.Err("Menu redirect loop at "+position);
					position = startPosition;
					done = true;
				}
			}
			else
			{
				done = true;
			}
		}
		return position;
	}

	public Vector2i LoopPosition(Vector2i position)
	{
		return new Vector2i(position.x.Loop(_columns), position.y.Loop(_rows));
    }

    /**********
     * Action *
     **********/

	public virtual void RequestConfirmation(IConfirmationNeededCommand command, int playerSlot)
	{
		// A menu that transmits a confirmation request must override this.
		Log.Err("OnConfirmation called on non-confirmation menu (" + name + ").");
	}

	public virtual CommandResultEnum OnConfirmation(bool performCommand, int playerSlot)
	{
		// A menu that transmits a confirmation request must override this.
		Log.Err("OnConfirmation called on non-confirmation menu (" + name + ").");
		return CommandResultEnum.Fail;
	}

	public virtual void TransitionFrom(BaseMenu previousMenu)
	{
		// Sub menus must override this.
		Log.Err("TransitionFrom called on non-sub menu (" + name + ").");
    }

	public virtual CommandResultEnum Exit(int playerSlot)
	{
		// First-order menus must override this.
		Log.Err("Exit called on first-order menu (" + name + ").");
		return CommandResultEnum.None;
	}

	public virtual bool IsFromMainMenu()
	{
		return false;
    }

    /***********
     * Display *
     ***********/

	protected virtual void OnEnable()
	{
		_canvasManager.EnableMenuDarkFilter(this, true);
	}

	protected virtual void OnDisable()
	{
		_canvasManager.EnableMenuDarkFilter(this, false);
    }

	public virtual Vector2 GetOptionAnchor(Vector2i position)
	{
		Vector2 anchor = Vector2.zero;
		if (_columns == 0)
		{
			Log.Err("Columns is zero; can't calculate anchor.");
		}
		else if (_rows == 0)
		{
			Log.Err("Rows is zero; can't calculate anchor.");
		}
		else
		{
			// y is flipped so that row 0 sits at the top: with 3 columns and 2 rows, cell (1,0)
			// anchors at (0.33, 1) and cell (1,1) at (0.33, 0.5).
			anchor = new Vector2((float)position.x / _columns, (float)(_rows - position.y) / _rows);
		}
        return anchor;
    }

	protected virtual void PositionOption(BaseMenuOption option, int optionOrder, Vector2 anchorOffset)
	{
		option.SetPosition(this, OrdinalToCoords(optionOrder), anchorOffset);
		option.SetZ(GetZ());
    }
}
