/*
 * One value per credits section, in the same order as the CreditsStrings fields.
 */
using UnityEngine;

public enum GameCreditsSectionEnum {
    CreatedBy, 
    Artwork, 
    Music,
    RalvefenLogo, 
    Testing, 
    SpecialThanks
}
