public enum RemoveReasonEnum {
    Destroyed,
    // A death's removal: EnemyEntity.Remove awards its pickups for it, the removals pass Destroyed.
    Death = Destroyed,
    TimeOut,
    AliveTooLong,
    HitTarget,
    PickedUp,
    Returned,
    Cancelled,
    CannotPlace,
    Consolidation,
    Dependency,
    FinishedCycle,
    Reinitialization,
    RemoteDetonation
}
