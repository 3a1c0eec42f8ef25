/*
 * Acts as a serializable store that keeps preferences in three string-keyed dictionaries, one per
 * value type, so the same name can hold an int, a float and a string at once. EnsureInitialized
 * creates any dictionary that is null. It runs in the constructor and is public, so it can run
 * again on an instance whose fields came back null, such as one restored without its constructor
 * running. Getters return the caller's default when a key is absent, and setters add or overwrite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Preferences
{
    private Dictionary<string, int> _intPreferences;
    private Dictionary<string, float> _floatPreferences;
    private Dictionary<string, string> _stringPreferences;

    public Preferences()
    {
        EnsureInitialized();
    }

    public void EnsureInitialized()
    {
        if (_intPreferences == null)
        {
            _intPreferences = new Dictionary<string, int>();
        }
        if (_floatPreferences == null)
        {
            _floatPreferences = new Dictionary<string, float>();
        }
        if (_stringPreferences == null)
        {
            _stringPreferences = new Dictionary<string, string>();
        }
    }

    /// <summary>
    /// All accessors are private, so only code inside this class can read or write the values.
    /// </summary>
    private int GetIntPref(string pref, int defaultValue)
    {
        // A missing key returns the default without storing it, so later reads still fall back
        // until a set happens.
        if (!_intPreferences.ContainsKey(pref))
        {
            return defaultValue;
        }
        return _intPreferences[pref];
    }

    private void SetIntPref(string pref, int value)
    {
        // Indexer assignment adds a new key or replaces the existing value, so setting the same
        // name twice never throws.
        _intPreferences[pref] = value;
    }

    private float GetFloatPref(string pref, float defaultValue)
    {
        if (!_floatPreferences.ContainsKey(pref))
        {
            return defaultValue;
        }
        return _floatPreferences[pref];
    }

    private void SetFloatPref(string pref, float value)
    {
        _floatPreferences[pref] = value;
    }

    private string GetStringPref(string pref, string defaultValue)
    {
        if (!_stringPreferences.ContainsKey(pref))
        {
            return defaultValue;
        }
        return _stringPreferences[pref];
    }

    private void SetStringPref(string pref, string value)
    {
        _stringPreferences[pref] = value;
    }
}
