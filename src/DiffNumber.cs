/*
 * Numbers defined by an easy and a hard value, resolved through
 * Managers.GameFlow.GetDifficultyAdjustedValue and then cached. The cache fills lazily on the
 * first GetValue with default arguments, or eagerly through Recalculate with a given difficulty
 * factor, world tier and turn count. Later reads return the cached value until Recalculate runs
 * again. DiffFloat keeps the float, DiffInt rounds it, and DiffRandomInt collapses it with
 * CollapseFloat; implicit conversions let plain numbers stand in for each type.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class BaseDiffNumber
{
    public bool scaleWithPlayers;

    /// <summary>
    /// Not serialized, so a freshly deserialized instance recomputes on its first read instead of
    /// using a stored value.
    /// </summary>
    [NonSerialized]
    private bool _initialized;

    protected abstract void Initialize(float difficultyFactor = 1f, int worldTier = -1, int turnsElapsed = -1);

    protected void EnsureInitialized()
    {
        if (!_initialized)
        {
            // Lazy initialization passes no arguments, so the defaults of 1, -1 and -1 apply.
            Initialize();
            _initialized = true;
        }
    }

    public void Recalculate(float difficultyFactor = 1f, int worldTier = -1, int turnsElapsed = -1)
    {
        Initialize(difficultyFactor, worldTier, turnsElapsed);
        // Marks the cache as filled, so a later GetValue does not replace these results with ones
        // computed from the defaults.
        _initialized = true;
    }
}

[Serializable]
public class DiffFloat : BaseDiffNumber
{
    public DiffFloat() { }

    public DiffFloat(float value)
	{
		// A single value becomes both ends of the range, with a curve of 1.
		this.easy = this.hard = value;
		this.curve = 1;
	}

    public DiffFloat(float easy, float hard, float curve)
    {
        this.easy = easy;
        this.hard = hard;
        this.curve = curve;
    }

    public DiffFloat(float easy, float hard)
    {
        this.easy = easy;
        this.hard = hard;
        this.curve = 1;
    }

    public float GetValue()
	{
		EnsureInitialized();
		return _value;
	}

	protected override void Initialize(float difficultyFactor = 1f, int worldTier = -1, int turnsElapsed = -1)
    {
        _value = Managers.GameFlow.GetDifficultyAdjustedValue(
            easy, hard, curve, scaleWithPlayers, difficultyFactor, worldTier, turnsElapsed);
    }

    public override string ToString()
	{
		return GetValue().ToString();
	}

	/// <summary>
	/// Reading through this conversion calls GetValue, so the first read of a field triggers the
	/// GameFlow lookup.
	/// </summary>
	public static implicit operator float(DiffFloat diffFloat)
	{
		return diffFloat.GetValue();
	}

	public static implicit operator DiffFloat(float value)
	{
		return new DiffFloat(value);
	}

	public float easy;
	public float hard;

    [NonSerialized]
	private float _value;
	public float curve = 1f;
}

[Serializable]
public class DiffInt : BaseDiffNumber
{
    public DiffInt() {}

	public DiffInt(int value)
	{
		this.easy = this.hard = value;
		this.curve = 1;
	}

    public virtual int GetValue()
	{
		EnsureInitialized();
		return _value;
	}

	protected override void Initialize(float difficultyFactor = 1f, int worldTier = -1, int turnsElapsed = -1)
    {
        _value = Mathf.RoundToInt(Managers.GameFlow.GetDifficultyAdjustedValue(
            easy, hard, curve, scaleWithPlayers, difficultyFactor, worldTier, turnsElapsed));
    }

    public override string ToString()
	{
		return GetValue().ToString();
	}

	public static implicit operator int(DiffInt diffInt)
	{
		return diffInt.GetValue();
	}

	public static implicit operator DiffInt(int value)
	{
		return new DiffInt(value);
	}

	public int easy;
	public int hard;

    [NonSerialized]
	private int _value;
	public float curve = 1f;
}

/// <summary>
/// Like DiffInt, but getting the value will collapse as a random value (to the nearest integer,
/// biased towards closest).
/// </summary>
[Serializable]
public class DiffRandomInt : BaseDiffNumber
{
    public DiffRandomInt() { }

    public DiffRandomInt(float value)
    {
        easy = hard = value;
        curve = 1;
    }

	public int GetValue()
	{
		EnsureInitialized();
		return _value;
	}

	protected override void Initialize(float difficultyFactor = 1f, int worldTier = -1, int turnsElapsed = -1)
    {
        var floatValue = Managers.GameFlow.GetDifficultyAdjustedValue(
            easy, hard, curve, scaleWithPlayers, difficultyFactor, worldTier, turnsElapsed);
        // The collapse happens once per initialization and is cached, so repeated reads return the
        // same integer until Recalculate runs.
        _value = floatValue.CollapseFloat();
    }

    public static implicit operator int(DiffRandomInt diffInt)
    {
        return diffInt.GetValue();
    }

    public static implicit operator DiffRandomInt(int value)
    {
        return new DiffRandomInt(value);
    }

    public override string ToString()
    {
        return GetValue().ToString();
    }

    public float easy;
    public float hard;
    [NonSerialized]
    private int _value;

    public float curve = 1f;
}
