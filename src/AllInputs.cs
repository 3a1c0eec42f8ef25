/*
 * Combines every input method except None into one input source. The constructor builds one
 * PlayerInput per enum value, and every query then runs over that list in enum order. Update must
 * run each frame so that each PlayerInput refreshes after the base update. Button and boolean
 * queries stop at the first input that answers, so earlier enum values win. Axes are summed across
 * all inputs and then clamped.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllInputs : BaseInput
{
    private List<PlayerInput> _playerInputs;

    public AllInputs()
    {
        _playerInputs = new List<PlayerInput>();

        // Enum.GetValues returns values in ascending numeric order, which sets the priority order
        // for every short-circuiting query below.
        foreach (InputMethodEnum method in System.Enum.GetValues(typeof(InputMethodEnum)))
        {
            if (method != InputMethodEnum.None)
            {
                _playerInputs.Add(new PlayerInput(method));
            }
        }
    }

    public override void Update()
    {
        base.Update();

        for (int i = 0; i < _playerInputs.Count; i++)
        {
            _playerInputs[i].Update();
        }
    }

    public PlayerInput GetInput(InputMethodEnum method)
    {
        PlayerInput result = null;
        
        // Returns null when nothing matches, for example for None, which is never added to the
        // list.
        for (int i = 0; i < _playerInputs.Count && result == null; i++)
        {
            if (_playerInputs[i].GetMethod() == method)
            {
                result = _playerInputs[i];
            }
        }

        return result;
    }

    public override Vector2i GetAxes()
    {
        Vector2i result = Vector2i.zero;

        for (int i = 0; i < _playerInputs.Count; i++)
        {
            // Summing lets devices cancel each other out. Keyboard right (1,0) plus pad left
            // (-1,0) gives (0,0), while two rights give (2,0), which the cap below reduces to
            // (1,0).
            result += _playerInputs[i].GetAxes();
        }

        return VectorExtensions.Cap(result, -Vector2i.one, Vector2i.one);
    }

    public override ButtonPress FindButtonChange(InputActionEnum button, bool pressed, bool remove)
    {
        ButtonPress result = null;
        
        for (int i = 0; i < _playerInputs.Count && result == null; i++)
        {
            // result is overwritten on each pass, and the loop ends at the first non-null press,
            // so later inputs are never queried.
            result = _playerInputs[i].FindButtonChange(button, pressed, remove);
        }

        return result;
    }
    public override bool IsButtonHeld(InputActionEnum button)
    {
        bool result = false;

        for (int i = 0; i < _playerInputs.Count && !result; i++)
        {
            result = _playerInputs[i].IsButtonHeld(button);
        }

        return result;
    }

    public override bool IsAnyButtonDown()
    {
        bool result = false;
        
        for (int i = 0; i < _playerInputs.Count && !result; i++)
        {
            if (_playerInputs[i].IsAnyButtonDown())
            {
                result = true;
                // Only the first input found to have a button down is recorded as the last
                // accepting method.
                Managers.Input.SetLastAcceptInputMethod(_playerInputs[i].GetMethod());
            }
        }

        return result;
    }
    public override bool IsAnyButtonHeld()
    {
        // Input.anyKey is Unity's raw check for any held key or mouse button, and when true it
        // skips the per-method checks entirely.
        bool result = Input.anyKey;

        for (int i = 0; i < _playerInputs.Count && !result; i++)
        {
            result = _playerInputs[i].IsAnyButtonHeld();
        }

        return result;
    }

    public override void ClearQueue()
    {
        for (int i = 0; i < _playerInputs.Count; i++)
        {
            _playerInputs[i].ClearQueue();
        }
    }

    public override void RefreshControllers()
    {
        for (int i = 0; i < _playerInputs.Count; i++)
        {
            _playerInputs[i].RefreshControllers();
        }
    }
}
