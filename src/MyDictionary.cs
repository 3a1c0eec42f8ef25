/*
 * A Dictionary whose indexer names the missing key in its KeyNotFoundException and which adds
 * upsert and text-dump helpers.
 */
using System.Collections.Generic;

public class MyDictionary<TKey, TValue> : Dictionary<TKey, TValue>
{
    /// <summary>
    /// "new" only hides the base indexer: code holding the object as a plain Dictionary still uses
    /// the base indexer and its message.
    /// </summary>
    public new TValue this[TKey key]
    {
        get
        {
            if (!TryGetValue(key, out TValue result))
            {
                throw new KeyNotFoundException($"The given key {key} was not found in the dictionary.");
            }

            return result;
        }
        set => base[key] = value;
    }

    /// <summary>
    /// Updates the value if the key exists and adds it otherwise, so a duplicate key never throws.
    /// </summary>
    public void AddOrSet(TKey key, TValue value)
    {
        if(ContainsKey(key))
        {
            this[key] = value;
        }
        else
        {
            Add(key, value);
        }
    }

    /// <summary>
    /// Writes one "key - value" line per entry, in the dictionary's enumeration order; an empty
    /// dictionary gives an empty string.
    /// </summary>
    public string Dump()
    {
        string result = string.Empty;
        foreach(TKey key in Keys)
        {
            result += key + " - " + this[key] + "\n";
        }
        return result;
    }
}
