using UnityEngine;

/// <summary>
/// Marks a string field that holds a sorting layer name, so the inspector offers the sorting layers.
/// </summary>
public class SortingLayerAttribute : PropertyAttribute {
}
