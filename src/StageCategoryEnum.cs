public enum StageCategoryEnum {
    None,
    Map,
    Spaceship,
    FreeModule,
    ExtraHeart,
    Boss
}
