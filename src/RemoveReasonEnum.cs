public enum RemoveReasonEnum {
    Death,
    Destroyed,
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
