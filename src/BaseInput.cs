/*
 * Abstract per-player input source built around a queue of press and release events. Subclasses
 * supply the queue search (FindButtonChange), held-state checks and clearing, and this class
 * builds the dequeue, peek, chord and any-of helpers on top of them. Dequeue calls ask
 * FindButtonChange to remove the matched event, PeekButton does not, and the optional clear flag
 * then empties the rest of the queue.
 */
using UnityEngine;

public abstract class BaseInput
{
    /// <summary>
    /// Actions that count as dismissing a prompt; DequeueDismiss checks them in this order.
    /// </summary>
    private static readonly InputActionEnum[] DismissButtons = { InputActionEnum.Accept, InputActionEnum.Cancel, InputActionEnum.Start };

    public virtual void Update()
    {
    }

    public abstract Vector2i GetAxes();

    public ButtonPress DequeueButton(InputActionEnum button, bool clearQueueIfFound = false)
    {
        ButtonPress buttonPress = FindButtonChange(button, true, true);
        if (buttonPress != null && clearQueueIfFound)
        {
            ClearQueue();
        }

        return buttonPress;
    }

    /// <summary>
    /// Returns true only if all of the buttons are held down
    /// </summary>
    public bool IsChordDown(params InputActionEnum[] buttons)
    {
        // Starts true, so an empty list counts as a held chord; the loop stops at the first button
        // that is not held.
        bool btnDown = true;
        for (int i = 0; i < buttons.Length && btnDown; i += 1)
        {
            btnDown = IsButtonHeld(buttons[i]);
        }

        return btnDown;
    }

    /// <summary>
    /// Returns a ButtonPress for a button pressed only if all of the buttons are held down.
    /// </summary>
    public ButtonPress DequeueChord(bool clearQueue, params InputActionEnum[] buttons)
    {
        if (!IsChordDown(buttons))
        {
            return null;
        }

        return DequeueAny(clearQueue, buttons);
    }

    /// <summary>
    /// Returns ButtonPress for a button pressed in the list.
    /// </summary>
    public ButtonPress DequeueAny(bool clearQueueIfFound, params InputActionEnum[] buttons)
    {
        ButtonPress btn = null;
        bool found = false;
        // Without clearQueueIfFound the loop never stops early: every listed button that has a
        // queued press loses it, and the last one found in list order is returned. With the flag,
        // the first press found ends the loop and the whole queue is cleared.
        for (int i = 0; i < buttons.Length && !found; i += 1)
        {
            ButtonPress pressed = DequeueButton(buttons[i]);
            if (pressed != null)
            {
                btn = pressed;
                if (clearQueueIfFound)
                {
                    found = true;
                    ClearQueue();
                }
            }
        }

        return btn;
    }

    public ButtonPress DequeueDismiss(bool clearQueueIfFound = false)
    {
        return DequeueAny(clearQueueIfFound, DismissButtons);
    }

    public ButtonPress DequeueButtonRelease(InputActionEnum button, bool clearQueueIfFound = false)
    {
        ButtonPress buttonPress = FindButtonChange(button, false, true);
        if (buttonPress != null && clearQueueIfFound)
        {
            ClearQueue();
        }

        return buttonPress;
    }

    public ButtonPress PeekButton(InputActionEnum button)
    {
        return FindButtonChange(button, true, false);
    }

    public abstract ButtonPress FindButtonChange(InputActionEnum button, bool pressed, bool remove);

    public abstract bool IsButtonHeld(InputActionEnum button);

    public abstract bool IsAnyButtonDown();
    public abstract bool IsAnyButtonHeld();

    public abstract void ClearQueue();

    public abstract void RefreshControllers();
}
