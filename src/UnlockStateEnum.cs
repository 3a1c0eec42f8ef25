public enum UnlockStateEnum {
    Locked,
    Mystified,
    Unlocked_Unseen,
    Unlocked_Seen
}
