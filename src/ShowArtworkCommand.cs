/*
 * Gallery entry for one artwork in an ArtworkSelectMenu, with its lock state and achievement
 * requirement fixed at construction. When unlocked, running it asks the menu to display the
 * artwork. Its name and description come from formatting a per-type string with the calsatia's
 * form name. Locked entries show a placeholder name and a requirement message.
 */
using UnityEngine;

public class ShowArtworkCommand : BaseCommand
{
    private ArtworkSelectMenu _menu;
    private ArtworkInfo _artwork;
    private bool _unlocked;
    /// <summary>
    /// This count appears only in the locked description of full artwork.
    /// </summary>
    private int _achievementsNeeded;

    public ShowArtworkCommand(ArtworkSelectMenu menu, ArtworkInfo artwork, bool unlocked, int achievementsNeeded)
    {
        _menu = menu;
        _artwork = artwork;
        _unlocked = unlocked;
        _achievementsNeeded = achievementsNeeded;
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        // Locked artwork returns Fail without touching the menu.
        var result = CommandResultEnum.Fail;

        if (_unlocked)
        {
            result = CommandResultEnum.Ok;
            _menu.DisplayArtwork(_artwork);
        }

        return result;
    }

    public override string GetName()
    {
        // This placeholder is used when the artwork is locked or its type is unknown, and because
        // it has no format slot, the form name passed below has no effect.
        string artworkName = "[disable]???[/disable]";

        if (_unlocked)
        {
            switch (_artwork.artworkType)
            {
                case ArtworkInfo.ArtworkType.FullArtwork_Humanoid:
                case ArtworkInfo.ArtworkType.FullArtwork_Beast:
                    artworkName = MenuStrings.FullArtworkName;
                    break;
                case ArtworkInfo.ArtworkType.PixelArtwork:
                    artworkName = MenuStrings.PixelArtworkName;
                    break;
                default:
                    Log.Err("Unknown artwork type: " + _artwork.artworkType);
                    break;
            }
        }

        // Unlocked names take the form name, so a humanoid full artwork uses form 0 and a beast
        // one uses form 1.
        return string.Format(artworkName, GetFormName());
    }

    public override string GetDescription(int playerSlot)
    {
        string message = string.Empty;

        if (_unlocked)
        {
            // An unknown type leaves the format empty, so the description comes out empty.
            string format = string.Empty;

            switch (_artwork.artworkType)
            {
                case ArtworkInfo.ArtworkType.FullArtwork_Humanoid:
                case ArtworkInfo.ArtworkType.FullArtwork_Beast:
                    format = MenuStrings.FullArtworkDescription;
                    break;
                case ArtworkInfo.ArtworkType.PixelArtwork:
                    format = MenuStrings.PixelArtworkDescription;
                    break;
            }

            message = string.Format(format, GetFormName());
        }
        else
        {
            switch (_artwork.artworkType)
            {
                case ArtworkInfo.ArtworkType.FullArtwork_Humanoid:
                case ArtworkInfo.ArtworkType.FullArtwork_Beast:
                    // Only full artwork reports an achievement count; pixel artwork names only the
                    // calsatia.
                    message = string.Format(MenuStrings.FullArtworkDescription_Locked, _achievementsNeeded, GetCalsatiaName());
                    break;
                case ArtworkInfo.ArtworkType.PixelArtwork:
                    message = string.Format(MenuStrings.PixelArtworkDescription_Locked, GetCalsatiaName());
                    break;
            }
        }

        return message;
    }

    private string GetCalsatiaName()
    {
        return LocalizationUtils.GetCalsatiaName(_artwork.calsatia);
    }

    private string GetFormName()
    {
        string form = string.Empty;

        // Humanoid full artwork and pixel artwork both use form 0, beast full artwork uses form 1,
        // and any other type gives an empty string.
        switch (_artwork.artworkType)
        {
            case ArtworkInfo.ArtworkType.FullArtwork_Humanoid:
            case ArtworkInfo.ArtworkType.PixelArtwork:
                form = LocalizationUtils.GetCalsatiaFormName(_artwork.calsatia, 0);
                break;
            case ArtworkInfo.ArtworkType.FullArtwork_Beast:
                form = LocalizationUtils.GetCalsatiaFormName(_artwork.calsatia, 1);
                break;
        }

        return form;
    }

    public override Sprite GetIcon()
    {
        // The thumbnail is returned whether or not the artwork is unlocked.
        return _artwork.thumbnail;
    }
}
