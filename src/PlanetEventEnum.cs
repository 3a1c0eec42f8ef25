public enum PlanetEventEnum {
    Heart,
    ActiveModule,
    PassiveModule,
    ShieldCollapse,
    Exit
}
