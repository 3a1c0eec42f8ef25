/*
 * Holds the text for external website links: a confirmation prompt plus a display name and a
 * description for each WebsiteEnum value.
 */
using UnityEngine;

public static class WebsiteStrings
{
    public static string OpenBrowserConfirmation = "Are you sure you want to leave the game and open the link in your browser?";

    /// <summary>
    /// The collection initializer calls MyDictionary.Add once per pair, in the order written.
    /// </summary>
    public static MyDictionary<WebsiteEnum, string> WebsiteNames = new MyDictionary<WebsiteEnum, string>
    {
        {WebsiteEnum.OfficialWebsite, "Official Website"},
        {WebsiteEnum.MetalHeadbanger, "Iron Drummer's Blog"},
        {WebsiteEnum.DSFanatic1, "Pocket Console Devotee's Blog (original)"},
        {WebsiteEnum.DSFanatic2, "Pocket Console Devotee's Blog (reprint)"},
        {WebsiteEnum.Fox, "Heron's 4th Blog"},
        {WebsiteEnum.RetroFan, "oldgames.example"},
    };
    
    /// <summary>
    /// Uses the same six keys as WebsiteNames, so every named site also has a description.
    /// </summary>
    public static MyDictionary<WebsiteEnum, string> WebsiteDescriptions = new MyDictionary<WebsiteEnum, string>
    {
        {WebsiteEnum.OfficialWebsite, "The game's official website, containing some information on the original DSi game and more."},
        {WebsiteEnum.MetalHeadbanger, "A blog by the director of most of the American games."},
        {WebsiteEnum.DSFanatic1, "A verified original site with a few concept illustrations."},
        {WebsiteEnum.DSFanatic2, "A reprint of the site including concepts if you prefer that."},
        {WebsiteEnum.Fox, "A blog with many of the game's original Japanese solutions to many problems!"},
        {WebsiteEnum.RetroFan, "oldgames.example, with some press articles by the game's development team."},
    };
}
