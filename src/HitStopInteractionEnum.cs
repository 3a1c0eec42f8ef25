public enum HitStopInteractionEnum {
    /// <summary>
    /// The order gives priority when a hit stop overlaps others.
    /// </summary>
    ApplyAfterHitStop, //discards all lower
    ApplyImmediately, //discards all higher
    Discard
}
