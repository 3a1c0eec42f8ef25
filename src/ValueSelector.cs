using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Selects random items whose value is within a given maximum,
/// avoiding already selected items where possible.
/// </summary>
public class ValueSelector<T> {
    private MyDictionary<int, List<T>> _itemsByValue = new MyDictionary<int, List<T>>();

    private List<T> _selectedItems = new List<T>();

    /// <summary>
    /// Items are grouped by value. Adding the same item twice makes it twice as likely to be
    /// chosen.
    /// </summary>
    public void Add(T item, int value) {
        // Create new pool if needed
        if (!_itemsByValue.ContainsKey(value)) {
            _itemsByValue.Add(value, new List<T>());
        }
        // Add items to item pool according to their value
        _itemsByValue[value].Add(item);
    }

    public void ResetSelection() {
        _selectedItems.Clear();
    }

    /// <summary>
    /// Selects a random item within the given maximum value.
    /// </summary>
    /// <returns>The next item to be spawned.</returns>
    public T SelectItem(int maxValue) {
        // Returns default(T) when nothing is affordable. The choice is recorded, so later calls
        // avoid it until ResetSelection or Deselect is called.
        T item = default(T);

        List<T> cheaperItems = GetCheaperItems(maxValue);

        if (cheaperItems.Count > 0) {
            // A random pick is kept as a fallback, so when every affordable item has already been
            // chosen, a repeat is returned instead of nothing.
            item = cheaperItems.RandomElement();

            // Ignore already selected elements if possible
            cheaperItems.RemoveAll(x => _selectedItems.Contains(x));

            // Prefer an element that has not been selected yet
            if (cheaperItems.Count > 0) {
                item = cheaperItems.RandomElement();
            }

            _selectedItems.Add(item);
        }

        return item;
    }

    public List<T> GetCheaperItems(int maxValue) {
        List<T> items = new List<T>();
        foreach (int value in _itemsByValue.Keys) {
            if (value <= maxValue) {
                items.AddRange(_itemsByValue[value]);
            }
        }
        return items;
    }

    /// <summary>
    /// This checks only the keys, so it matches GetCheaperItems being non-empty as long as no value
    /// list is empty.
    /// </summary>
    public bool IsAnyItemCheaper(int maxValue) {
        bool found = false;
        foreach (int value in _itemsByValue.Keys) {
            if (value <= maxValue) {
                found = true;
            }
        }
        return found;
    }

    public bool IsEmpty() {
        return _itemsByValue.Count <= 0;
    }

    public void Deselect(T item) {
        _selectedItems.Remove(item);
    }
}
