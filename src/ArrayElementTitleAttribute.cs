using UnityEngine;

/// <summary>
/// Titles each element of an inspector array with the values of the named fields of that element.
/// </summary>
public class ArrayElementTitleAttribute : PropertyAttribute {
    public readonly string[] fieldNames;

    public ArrayElementTitleAttribute(params string[] fieldNames) {
        this.fieldNames = fieldNames;
    }
}
