/*
 * Reparents itself to the main canvas and shows the Steam user name when the Steam manager reports
 * it is available, otherwise a not-initialized message.
 */
using UnityEngine;
using UnityEngine.UI;

public class SteamTest : SafeBehaviour
{
    public Text userNameText;

    void Start()
    {
        transform.SetParent(Managers.Canvas.transform);
        if (Managers.Steam.IsAvailable())
        {
            userNameText.text = "User Name:" + Managers.Steam.GetUserName();
        }
        else
        {
            userNameText.text = "Steam Manager not initialized";
        }
    }
}
