//NB, defines priority order for colorization :) 

public enum DebuffType{
    /// <summary>
    /// The declaration order is the colourisation priority, so reordering changes which debuff
    /// colour wins.
    /// </summary>
    Petrification, Doom, MindControl, Grab, Knockback, LockOn, Burning, Poison, Freeze, ShapeshiftLock, SlowFreeze, Drowning
}
