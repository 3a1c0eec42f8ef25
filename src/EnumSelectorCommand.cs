/*
 * A base class for selector menus whose options are the values of an enum type. The values are
 * read once per enum type into a static array, and both sub-option indices and the current
 * selection index map to values by their position in that array. The option count is therefore the
 * number of enum values.
 */
using System;

public abstract class EnumSelectorCommand<T> : SelectorCommand where T : Enum
{
    private static readonly Array Values = Enum.GetValues(typeof(T));

    public override void InitializeSubOption(BaseMenuOption subOption, int index)
    {
        InitializeSubOption(subOption, (T)Values.GetValue(index));
    }

    public virtual void InitializeSubOption(BaseMenuOption subOption, T value)
    {
    }

    public T GetSelectedEnum()
    {
        return (T)Values.GetValue(_selectionIndex);
    }

    public override string GetDescription(int playerSlot)
    {
        return GetDescription(GetSelectedEnum());
    }

    public abstract string GetDescription(T value);

    public override int GetOptionCount()
    {
        return Values.Length;
    }
}
