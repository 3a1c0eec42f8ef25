/*
 * Shows up to two hazard sprites on three UI images. One sprite is centred and two go left and
 * right, while any other count logs an error and leaves every icon hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public partial class HazardIcons : SafeBehaviour {

    public Image leftHazardIcon;
    public Image rightHazardIcon;
    public Image centerHazardIcon;

    private void HideHazardIcons() {
        leftHazardIcon.enabled = false;
        rightHazardIcon.enabled = false;
        centerHazardIcon.enabled = false;
    }

    public void SetHazardIcons(List<Sprite> hazardIcons) {
        // Hiding first clears icons from a previous call, so an empty list shows nothing.
        HideHazardIcons();

        switch (hazardIcons.Count) {
            case 0:
                break;
            case 1:
                centerHazardIcon.enabled = true;
                centerHazardIcon.sprite = hazardIcons[0];
                break;
            case 2:
                leftHazardIcon.enabled = true;
                leftHazardIcon.sprite = hazardIcons[0];
                rightHazardIcon.enabled = true;
                rightHazardIcon.sprite = hazardIcons[1];
                break;
            default:
                Log.Err("Unsupported amount of hazards: " + hazardIcons.Count);
                break;
        }
    }
}
