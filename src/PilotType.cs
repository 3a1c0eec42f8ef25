public enum PilotType {
    Unknown,
    AlienHumanoid,
    Ephra
}
