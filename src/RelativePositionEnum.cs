public enum RelativePositionEnum {
    Close,
    Mid,
    Far,
    Above,
    Below
}
