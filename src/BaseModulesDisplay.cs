/*
 * Draws a grid of module icons, with one row per form and one icon per module slot, taken from the
 * module manager's pool when the object initializes. Subclasses supply the slot count and the
 * horizontal spacing, and decide how each icon shows a ModulesState. UpdateModules fills every
 * icon from the manager's state for the player slot, lays the rows out, moves inactive-form icons
 * to the front of the sibling list and hides rows past the entity's form count. OnShapeshift
 * animates the active and inactive rows trading places over ShapeshiftTime. SetPlayerSlot has to
 * be called before SetPlayer, because SetPlayer runs UpdateModules, which reads the slot and the
 * entity.
 */
using UnityEngine;

public abstract class BaseModulesDisplay : BaseDisplay
{
    /// <summary>
    /// Where an inactive row sits relative to the active row once a shapeshift has finished. With
    /// the half-y shift in GetFirstModulePosition, the active row ends at y 1.5 and inactive rows
    /// end at y -1.5, with x shifted by 5.
    /// </summary>
    protected static readonly Vector2 InactiveFormOffset = new Vector2(5, -3);

    private const float ShapeshiftTime = 0.5f;

    private ModuleManager _moduleManager;

    private int _formCount;
    private int _moduleCount;

    protected ModuleIcon[][] _moduleIcons;

    private int _playerSlot;
    private ActorEntity _entity;

    protected abstract int GetModuleCount();
    protected abstract void UpdateModule(ModulesState state, int formIndex, int moduleIndex);
    protected abstract float GetModuleXSeparation();

    protected override void Initialize()
    {
        base.Initialize();
        _moduleManager = Managers.Module;
        // Starts at the maximum so the icon array has room for every possible form.
        // HideUnusedModules later lowers this count, which shortens every loop over forms.
        _formCount = GameConstants.MaxForms;
        _moduleCount = GetModuleCount();
        _moduleIcons = new ModuleIcon[_formCount][];
        for (int i = 0; i < _formCount; i++)
        {
            _moduleIcons[i] = new ModuleIcon[_moduleCount];
            for (int j = 0; j < _moduleCount; j++)
            {
                // Icons are parented to this display, so the local positions set later are
                // relative to it.
                _moduleIcons[i][j] = _moduleManager.PopModuleIconFromPool(transform);
                _moduleIcons[i][j].ResetScale();
            }
        }
    }

    public override void SetFlipped(bool flipped)
    {
        base.SetFlipped(flipped);
        // Lays the icons out again at full completion, because the first-module position depends
        // on the flip.
        UpdateModulePositions(1f);
    }

    public void SetPlayerSlot(int playerSlot)
    {
        _playerSlot = playerSlot;
    }

    public void SetPlayer(ActionPlayer player)
    {
        _entity = player.GetEntity();
        UpdateModules();
    }

    public void UpdateModules()
    {
        for (int i = 0; i < _formCount; i++)
        {
            // Reads one ModulesState per form, then lets the subclass apply it to each slot of
            // that row.
            ModulesState state = _moduleManager.GetPlayerModules(_playerSlot, i, false);
            for (int j = 0; j < _moduleCount; j++)
            {
                UpdateModule(state, i, j);
            }
        }
        UpdateModulePositions();
        UpdateSortingOrder();

        // Runs last because it may lower _formCount. Later calls then skip the hidden rows.
        HideUnusedModules();
    }

    public void OnShapeshift()
    {
        if (isActiveAndEnabled)
        {
            // Hands UpdateModulePositions to the transition helper as the per-frame callback,
            // which receives the shapeshift completion over ShapeshiftTime.
            StartCoroutine(TimeUtils.TransitionCoroutine_Frame(UpdateModulePositions, ShapeshiftTime));
            // Sorting switches halfway through the animation, as the rows pass each other.
            StartCoroutine(TimeUtils.DoAfterSeconds(UpdateSortingOrder, ShapeshiftTime * 0.5f));
        }
    }

    private void UpdateModulePositions(float shapeshiftCompletion = 1f)
    {
        int activeFormIndex = 0;
        if (_entity != null)
        {
            activeFormIndex = _entity.GetActiveFormIndex();
        }

        Vector2 originPosition = GetFirstModulePosition();

        Vector2 moduleXSep = new Vector2(GetModuleXSeparation(), 0);
        Vector2 localPosition;
        for (int i = 0; i < _formCount; i++)
        {
            bool active = i == activeFormIndex;
            // Worked example at completion 0.5: both rows get completion 0.5, completionInv 0.5
            // and positionCompletion 0.25. The active row's offset is (2.5, -0.75) and the
            // inactive row's is (1.25, -1.5). At 1 they reach (0, 0) and (5, -3). The active row
            // moves linearly in x and quadratically in y, and the inactive row the other way
            // round.
            float completion = (active ? shapeshiftCompletion : (1 - shapeshiftCompletion));
            float completionInv = (1 - completion);
            float positionCompletion = Mathf.Pow(completionInv, 2);
            Vector2 shapeshiftOffset = InactiveFormOffset * (active ? new Vector2(completionInv, positionCompletion) : new Vector2(positionCompletion, completionInv));

            for (int j = 0; j < _moduleCount; j++)
            {
                localPosition = (originPosition + shapeshiftOffset) + (moduleXSep * j);
                // Tints icons from inactiveFormModuleColor to white by the same completion value,
                // so the row becoming active brightens as it moves.
                _moduleIcons[i][j].SetColor(Color.Lerp(_moduleManager.inactiveFormModuleColor, Colors.White, completion));
                _moduleIcons[i][j].transform.localPosition = localPosition;
            }
        }
    }

    public void UpdateSortingOrder()
    {
        for (int i = 0; i < _formCount; i++)
        {
            // Reads the entity directly, unlike UpdateModulePositions, which falls back to form 0.
            // SetPlayer must therefore have run first.
            bool active = i == _entity.GetActiveFormIndex();

            for (int j = 0; j < _moduleCount; j++)
            {
                if (!active)
                {
                    // Moves each inactive-form icon to the first sibling position, ahead of the
                    // active row's icons in hierarchy order.
                    _moduleIcons[i][j].transform.SetSiblingIndex(0);
                }
            }
        }
    }

    /// <summary> Required to prevent shooting the invisible module projectiles, when setting only 1 form. </summary>
    private void HideUnusedModules()
    {
        // Does nothing while the entity's form count still matches. When it changes, every
        // allocated row is shown or hidden again, not only the rows in the old count.
        int currentFormCount = _entity.GetFormsCount();
        if(currentFormCount != _formCount)
        {
            _formCount = currentFormCount;
            for (int i = 0; i < _moduleIcons.Length; i++)
            {
                for (int j = 0; j < _moduleCount; j++)
                {
                    _moduleIcons[i][j].SetGameObjectActive(i < _formCount);
                }
            }
        }
    }

    public ModuleIcon GetModuleIcon(int formIndex, int slotIndex)
    {
        return _moduleIcons[formIndex][slotIndex];
    }

    protected virtual Vector2 GetFirstModulePosition()
    {
        Vector2 localPosition = Vector2.zero;
        if (_flipped)
        {
            // When flipped, the row ends at the origin instead of starting there. For example, a
            // spacing of 2 with 4 modules puts the first icon at x -6 and the last at 0.
            localPosition.x = -GetModuleXSeparation() * (GetModuleCount() - 1);
        }
        // With InactiveFormOffset.y at -3 this gives 1.5, which centres the active and inactive
        // rows around y 0.
        localPosition.y = -InactiveFormOffset.y / 2;

        return localPosition;
    }
}
