/*
 * Input for one input method, read from the matching Rewired player. Update must run each frame:
 * it samples the stick, appends a press or release event for each action Rewired reports this
 * frame, and drops events older than GracePeriod, so presses stay available only briefly. It also
 * records the last input time, drives two vibration motors and resolves the controller type from
 * the first attached controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerInput : BaseInput
{
    /// <summary>
    /// Stick magnitude below this on an axis counts as zero.
    /// </summary>
    private const float Deadzone = 0.3f;
    /// <summary>
    /// An axis is dropped when the other axis is more than this many times larger.
    /// </summary>
    private const int DirectionDrownRatio = 2;
    private const float MinVibrationIntensity = 0.05f;
    private const float GracePeriod = 0.2f;

    private static readonly List<InputActionEnum> Buttons = new List<InputActionEnum>(Enum.GetValues(typeof(InputActionEnum)) as InputActionEnum[]);

    private PlayerInputManager _inputManager;
    private DebugManager _debugManager;

    private InputMethodEnum _method;
    private Rewired.Player _rewiredPlayer;
    private Rewired.Controller _rewiredController;
    private ControllerTypeEnum _controllerType;

    /// <summary>
    /// Oldest first: Update appends at the end and expires events from the front.
    /// </summary>
    private List<ButtonPress> _inputQueue = new List<ButtonPress>();

    private float _lastInputTime;

    public PlayerInput(InputMethodEnum method)
    {
        _inputManager = Managers.Input;
        _debugManager = Managers.Debug;

        _method = method;

        RefreshControllers();
    }

    public override void Update()
    {
        base.Update();

        Vector2i axes = GetAxes();
        if (!axes.Equals(Vector2i.zero))
        {
            // A non-zero stick direction or a button press updates the last input time; releases
            // do not.
            _lastInputTime = Time.time;
        }

        for (int i = 0; i < Buttons.Count; i += 1)
        {
            if (_rewiredPlayer.GetButtonDown(Buttons[i].GetId()))
            {
                _inputQueue.Add(new ButtonPress(_method, Buttons[i], (Vector2)axes, true));
                _lastInputTime = Time.time;
            }

            if (_rewiredPlayer.GetButtonUp(Buttons[i].GetId()))
            {
                _inputQueue.Add(new ButtonPress(_method, Buttons[i], (Vector2)axes, false));
            }
        }

        // Events expire by real time: one stamped at t stays until t + 0.2 s has passed.
        // Timestamps rise along the queue, so stopping at the first unexpired event is enough.
        while (_inputQueue.Count > 0 && _inputQueue[0].timestamp + GracePeriod < Time.realtimeSinceStartup)
        {
            _inputQueue.RemoveAt(0);
        }
    }

    public InputMethodEnum GetMethod()
    {
        return _method;
    }

    /// <summary>
    /// Reduces the raw axes to a sign per axis. Example: (0.5, 0.2) gives (1, 0) as y is under the
    /// deadzone; (0.4, 0.9) gives (0, 1) as 0.4 * 2 &lt; 0.9; (0.6, 0.7) gives (1, 1), a diagonal.
    /// </summary>
    public override Vector2i GetAxes()
    {
        Vector2 axes = new Vector2(_rewiredPlayer.GetAxisRaw(ButtonConstants.Horizontal), _rewiredPlayer.GetAxisRaw(ButtonConstants.Vertical));

        Vector2i intAxes = new Vector2i(axes.x.Sign(), axes.y.Sign());
        Vector2 absAxes = new Vector2(Mathf.Abs(axes.x), Mathf.Abs(axes.y));

        if (absAxes.x < Deadzone)
        {
            intAxes.x = 0;
        }

        if (absAxes.y < Deadzone)
        {
            intAxes.y = 0;
        }

        if (absAxes.x * DirectionDrownRatio < absAxes.y)
        {
            intAxes.x = 0;
        }
        else if (absAxes.y * DirectionDrownRatio < absAxes.x)
        {
            intAxes.y = 0;
        }

        return intAxes;
    }

    /// <summary>
    /// Returns the oldest queued event matching both action and press state. Removal is skipped
    /// when the debug manager asks to skip dequeuing that action, so the same event can be found
    /// again.
    /// </summary>
    public override ButtonPress FindButtonChange(InputActionEnum button, bool pressed, bool remove)
    {
        ButtonPress buttonPress = null;
        for (int i = 0; i < _inputQueue.Count && buttonPress == null; i += 1)
        {
            if (_inputQueue[i].button == button && _inputQueue[i].pressed == pressed)
            {
                buttonPress = _inputQueue[i];

                if (remove && !_debugManager.SkipDequeue(button))
                {
                    _inputQueue.RemoveAt(i);
                }
            }
        }

        return buttonPress;
    }

    public override bool IsButtonHeld(InputActionEnum button)
    {
        return _rewiredPlayer.GetButton(button.GetId());
    }

    public override bool IsAnyButtonDown()
    {
        // Keyboard uses Unity's anyKeyDown instead of the Rewired player.
        return _method != InputMethodEnum.Keyboard
            ? _rewiredPlayer.GetAnyButtonDown()
            : Input.anyKeyDown;
    }

    public override bool IsAnyButtonHeld()
    {
        return _rewiredPlayer.GetAnyButton();
    }

    private void LogQueue()
    {
        string log = _method.ToString() + ":\n";

        for (int i = 0; i < _inputQueue.Count; i += 1)
        {
            log += _inputQueue[i].button.ToString() + "\n";
        }

        Log.Debug(log);
    }

    public override void ClearQueue()
    {
        _inputQueue.Clear();
    }

    public void Vibrate(float intensity, float duration, float balanceLR = 0.5f)
    {
        // Motor 0 gets the squared intensity, so it is weaker below full strength: 0.5 gives 0.25
        // on motor 0 and 0.5 on motor 1.
        Vibrate(0, intensity * intensity, duration);
        Vibrate(1, intensity, duration);
    }

    private void Vibrate(int motorIndex, float intensity, float duration)
    {
        // Intensities at or below 0.05 are ignored, and a motor already running at least as
        // strongly is left alone, so a weaker request never replaces a stronger one.
        if (intensity > MinVibrationIntensity)
        {
            if (_rewiredPlayer.GetVibration(motorIndex) < intensity)
            {
                _rewiredPlayer.SetVibration(motorIndex, intensity, duration, false);
            }
        }
    }

    public void StopVibration()
    {
        _rewiredPlayer.StopVibration();
    }

    public float GetLastInputTime()
    {
        return _lastInputTime;
    }

    public ControllerTypeEnum GetControllerType(bool refresh)
    {
        if (refresh)
        {
            RefreshControllers();
        }

        return _controllerType;
    }

    public Color GetControllerColor(int subDeviceIndex)
    {
        return Colors.Gray;
    }

    /// <summary>
    /// Re-fetches the Rewired player and, if it has any controller, looks up controller info from
    /// the first one's hardware GUID. With no controller the previous type is kept; an unknown GUID
    /// is logged and treated as a generic controller.
    /// </summary>
    public override void RefreshControllers()
    {
        _rewiredPlayer = Rewired.ReInput.players.GetPlayer(_method.GetId());

        var controllers = _rewiredPlayer.controllers.Controllers;
        if (controllers.Count() > 0)
        {
            _rewiredController = controllers.ElementAt(0);
            InputDisplayModeEnum displayMode = _inputManager.GetInputDisplayMode(_method);
            var controllerInfo = InputUtils.GetControllerInfo(_rewiredController.hardwareTypeGuid, displayMode, _method);

            _controllerType = controllerInfo.controllerType;
            if (_controllerType == ControllerTypeEnum.Unknown)
            {
                Log.Err($"Unknown controller guid ({_rewiredController.hardwareTypeGuid.ToString()}) for controller {_rewiredController.hardwareName}; defaulting to generic controller.");

                _controllerType = ControllerTypeEnum.GenericController;
            }
        }
    }
}
