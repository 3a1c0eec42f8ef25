/*
 * Fixed credit text for each credits section, alongside section title fields that are filled at
 * run time.
 */
using UnityEngine;

public static class CreditsStrings {
    /// <summary>
    /// The content values are constants compiled in, and some end with a newline while others do
    /// not.
    /// </summary>
    public const string CreatedBySectionContent = "Rowan Ellery";

    public const string ArtworkSectionContent = "Tobin Farrow (www.artist.example)";
    public const string MusicSectionContent = "Corin Westlake (www.music.example)\n";
    public const string RalvefenLogoSectionContent = "Perrin Ashdown (@perrinash)\n";
    public const string TestingSectionContent = "Tobin Farrow\nNoel 'Quill' Harrowgate\nHalcyon\nBram Oakes\nSela Vance\nIvo 'Pixel' Renard\nLina Moss\nOrrin Pell\nK. T. Varga\nDax 'Gearbox' Tull\n";
    public const string SpecialThanksSectionContent = "Mira Calder\nJoss Penhale\nAri Thorne\nWes Kilbride\n";

    /// <summary>
    /// These are static fields rather than constants so they can be assigned at run time; until
    /// then each one is null.
    /// </summary>
    public static string CreatedBySectionName;
    public static string ArtworkSectionName;
    public static string MusicSectionName;
    public static string RalvefenLogoSectionName;
    public static string TestingSectionName;
    public static string SpecialThanksSectionName;
    public static string RatonCredits;
}
