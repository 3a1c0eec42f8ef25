public enum WebsiteEnum {
    OfficialWebsite,
    Steam,
    HumbleStore,
    Discord,
    Twitter,
    DSFanatic1,
    DSFanatic2,
    Fox,
    MetalHeadbanger,
    RetroFan
}
