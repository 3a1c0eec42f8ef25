public enum PickupType {
    SmallScrap,
    LargeScrap,
    Health,
    SmallAmmo,
    LargeAmmo,
    ModuleCharge,
    EjectCharge,
    Ultimate,
    Core
}
