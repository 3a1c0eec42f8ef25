using UnityEngine;
using System.Collections.Generic;

public class SelectorMenuOption : TextMenuOption
{
    #region Public fields
    /// <summary>
    /// The x anchor of the first sub option
    /// </summary>
    public float minAnchorX = 0.25f;
    /// <summary>
    /// The x anchor separation between sub options
    /// </summary>
    public float anchorXSeparation = 0.05f;
    /// <summary>
    /// The y anchor
    /// </summary>
    public float anchorY = 0.5f;
    /// <summary>
    /// The sub option prefab
    /// </summary>
    public BaseMenuOption subOptionPrefab;
    #endregion

    #region Private fields
    /// <summary>
    /// The sub options
    /// </summary>
    private List<BaseMenuOption> _subOptions = new List<BaseMenuOption>();

    /// <summary>
    /// The selector command
    /// </summary>
    private SelectorCommand _selectorCommand;
    #endregion

    #region Initialize methods
    /// <summary>
    /// Initializes the option with the given command.
    /// </summary>
    /// <param name="command">The command.</param>
    public override void Initialize(ICommand command)
    {
        // Sub-options are built before base initialisation so that the base refresh can highlight
        // the current selection.
        _selectorCommand = (SelectorCommand)command;
        int count = _selectorCommand.GetOptionCount();
        for (int i = 0; i < count; i++)
        {
            BaseMenuOption option = Managers.Canvas.CreateUI<BaseMenuOption>(UILayerEnum.Menu, subOptionPrefab);
            _selectorCommand.InitializeSubOption(option, i);
            option.transform.SetParent(transform, false);
            SetOptionPosition(option, i);
            _subOptions.Add(option);
        }
        base.Initialize(command);
    }
    #endregion

    #region UI methods
    /// <summary>
    /// Refreshes this object.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        // Slot -1 marks the highlight as coming from the selection state rather than a player.
        for (int i = 0; i < _subOptions.Count; i++) _subOptions[i].OnHighlighted(_selectorCommand.GetSelectionIndex() == i, -1);
    }
    #endregion

    #region Position methods
    /// <summary>
    /// Sets the position of the option.
    /// </summary>
    /// <param name="option">The option to set the position of.</param>
    /// <param name="index">The index.</param>
    private void SetOptionPosition(BaseMenuOption option, int index)
    {
        option.gameObject.ResetScale();
        // Each sub-option takes an equal horizontal slice. With the defaults, index 2 spans x 0.35
        // to 0.40.
        Vector2 minAnchor = new Vector2(minAnchorX + index * anchorXSeparation, anchorY);
        Vector2 maxAnchor = new Vector2(minAnchorX + (index + 1) * anchorXSeparation, anchorY);
        option.SetAnchors(minAnchor, maxAnchor);
    }
    #endregion
}
