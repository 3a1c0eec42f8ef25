/// <summary>
/// Base for cycle commands that choose by index among GetOptionCount entries. A cycle shifts the
/// index by the direction, passes it through Loop with the option count and refreshes the option.
/// Subclasses supply the count and may set up each sub-option by index.
/// </summary>
public abstract class SelectorCommand : CycleCommand
{
    public abstract int GetOptionCount();

    protected int _selectionIndex;

    public int GetSelectionIndex()
    {
        return _selectionIndex;
    }

    public void SetSelectionIndex(int option)
    {
        _selectionIndex = option;
    }

    protected override CommandResultEnum Cycle(int direction)
    {
        _selectionIndex += direction;
        _selectionIndex = _selectionIndex.Loop(GetOptionCount());

        _option.Refresh();

        return CommandResultEnum.Ok;
    }

    public override string GetSelectedOption()
    {
        return string.Empty;
    }

    public virtual void InitializeSubOption(BaseMenuOption subOption, int index)
    {
    }
}
