/*
 * Colours a button image to match the physical button currently bound to its action, and falls
 * back to light gray. The lookup runs each time the object is enabled, so the colour follows
 * binding or input-device changes made while it was hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionButtonImage : SafeBehaviour
{
    public InputActionEnum action;
    private Image _image;

    protected override void Initialize()
    {
        base.Initialize();
        _image = GetComponent<Image>();
    }

    private void OnEnable()
    {
        Color color = Colors.LightGray;
        InputMethodEnum inputMethod = Managers.Input.GetDefaultInputMethod();

        // Touch screens have no bound button to look up, and an action with no binding on the
        // positive pole also keeps the light gray default.
        if (inputMethod != InputMethodEnum.TouchScreen)
        {
            Rewired.ActionElementMap map = InputUtils.GetBoundButton(inputMethod, action.GetId(), Rewired.Pole.Positive);
            if (map != null)
            {
                color = InputDisplayUtils.GetButtonColor(map, Managers.Input.GetInputDisplayMode(inputMethod), inputMethod);
            }
        }
        _image.color = color;
    }
}
