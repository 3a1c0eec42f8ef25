public enum UnlockStateEnum {
    Locked,
    // Every reader takes it as "not unlocked", the same as a paid module's starting Locked state.
    Mystified = Locked,
    Unlocked_Unseen,
    Unlocked_Seen
}
