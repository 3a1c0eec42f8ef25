using UnityEngine;

/// <summary>
/// Link option that asks for confirmation, naming the target website, with Yes preselected. It then
/// opens the stored address with Unity's Application.OpenURL.
/// </summary>
public class OpenUrlCommand : BaseConfirmationNeededCommand
{
    private WebsiteEnum _website;
    private string _url;

    public OpenUrlCommand(BaseMenu parentMenu, UnityEngine.Sprite icon, WebsiteEnum website, string url)
        : base(parentMenu, icon)
    {
        _website = website;
        _url = url;
    }

    public override string GetConfirmationMessage(int playerSlot)
    {
        return string.Format(WebsiteStrings.OpenBrowserConfirmation, WebsiteStrings.WebsiteNames[_website]);
    }

    public override CommandResultEnum OnConfirmation(int playerSlot)
    {
        Application.OpenURL(_url);
        // The address is passed to OpenURL exactly as given at construction, and None is returned.
        return CommandResultEnum.None;
    }

    public override string GetDescription(int playerSlot)
    {
        return WebsiteStrings.WebsiteDescriptions[_website];
    }

    public override bool SelectYesByDefault()
    {
        return true;
    }
}
