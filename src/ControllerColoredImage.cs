using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Colors an image to match a controller subindex.
/// </summary>
public class ControllerColoredImage : SafeBehaviour
{
    public int controllerSubIndex;
    public Image image;

    /// <summary>
    /// Colors the image.
    /// </summary>
    private void OnEnable()
    {
        // The colour follows the input method that last pressed accept, and it is read each time
        // the object is enabled.
        image.color = Managers.Input.GetAllInputs().GetInput(Managers.Input.GetLastAcceptInputMethod()).GetControllerColor(controllerSubIndex);
    }
}
