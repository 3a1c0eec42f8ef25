/*
 * Builds a CalsatiaSelectCommand from the given calsatia info and shows its portrait. Highlight
 * changes go both to the base selection mark and to that command.
 */
using UnityEngine;
using UnityEngine.UI;

public class CalsatiaSelectOption : CommandMenuOption
{
    public Image characterImage;

    private CalsatiaSelectCommand _calsatiaSelectCommand;

    public void Initialize(CalsatiaInfo calsatiaInfo)
    {
        _calsatiaSelectCommand = new CalsatiaSelectCommand(calsatiaInfo.type);

        base.Initialize(_calsatiaSelectCommand);

        characterImage.sprite = calsatiaInfo.portrait;
    }

    public override void OnHighlighted(bool highlighted, int playerSlot)
    {
        base.OnHighlighted(highlighted, playerSlot);

        // The command is null until Initialize runs, yet OnHighlighted can already be reached from
        // OnPop.
        if (_calsatiaSelectCommand != null)
            _calsatiaSelectCommand.OnHighlighted(highlighted, playerSlot);
    }
}
