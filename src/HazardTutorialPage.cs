using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills in hazard data for a tutorial page.
/// </summary>
public class HazardTutorialPage : TutorialPage
{
    public Image hazardIcon;

    /// <summary>
    /// Sets data for a tutorial.
    /// </summary>
    public override void SetData(int data)
    {
        // The data value is the hazard enum stored as an int. Its default of -1 means no data is
        // set.
        HazardEnum hazard = (HazardEnum)data;
        hazardIcon.sprite = Managers.Hazard.GetHazardLargeIcon(hazard);
        texts[0].text = TutorialStrings.HazardsTutorial_NewHazard;
        // The hazard's description is looked up by enum key.
        texts[1].text = HazardStrings.HazardDescriptions[hazard];
        texts[2].text = TutorialStrings.HazardsTutorial_ReferToCodex;
    }
}
