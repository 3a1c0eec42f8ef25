// Stand-in for the Rewired input plug-in (Rewired.Joystick): a gamepad with a fixed element layout
// and two vibration motors whose levels are kept (no motor turns). Element ids match the game's
// ButtonEnum: 0-3 stick axes, 4-5 triggers, 6-9 face buttons (down, right, left, up), 10-11 shoulders,
// 12 Select, 13 Start, 14-15 stick buttons, 16-19 D-pad (up, right, down, left). Stick axes read
// positive to the right and up.
using System;
using UnityEngine;

namespace Rewired
{
    public sealed class Joystick : Controller
    {
        public const int LeftStickX = 0, LeftStickY = 1, RightStickX = 2, RightStickY = 3;
        public const int LeftTrigger = 4, RightTrigger = 5;
        public const int FaceButtonDown = 6, FaceButtonRight = 7, FaceButtonLeft = 8, FaceButtonUp = 9;
        public const int LeftShoulder = 10, RightShoulder = 11, Select = 12, Start = 13;
        public const int LeftStickButton = 14, RightStickButton = 15;
        public const int DPadUp = 16, DPadRight = 17, DPadDown = 18, DPadLeft = 19;

        const int MotorCount = 2;
        readonly float[] _motorLevels = new float[MotorCount];
        readonly float[] _motorEndTimes = new float[MotorCount];

        internal Joystick(int id, string hardwareName, Guid hardwareTypeGuid)
            : base(id, hardwareName, hardwareName, hardwareTypeGuid, ControllerType.Joystick)
        {
            AddElement(new ControllerElement(LeftStickX, "Left Stick X", ControllerElementType.Axis));
            AddElement(new ControllerElement(LeftStickY, "Left Stick Y", ControllerElementType.Axis));
            AddElement(new ControllerElement(RightStickX, "Right Stick X", ControllerElementType.Axis));
            AddElement(new ControllerElement(RightStickY, "Right Stick Y", ControllerElementType.Axis));
            AddElement(new ControllerElement(LeftTrigger, "Left Trigger", ControllerElementType.Axis));
            AddElement(new ControllerElement(RightTrigger, "Right Trigger", ControllerElementType.Axis));
            AddElement(new ControllerElement(FaceButtonDown, "Face Button Down", ControllerElementType.Button));
            AddElement(new ControllerElement(FaceButtonRight, "Face Button Right", ControllerElementType.Button));
            AddElement(new ControllerElement(FaceButtonLeft, "Face Button Left", ControllerElementType.Button));
            AddElement(new ControllerElement(FaceButtonUp, "Face Button Up", ControllerElementType.Button));
            AddElement(new ControllerElement(LeftShoulder, "Left Shoulder", ControllerElementType.Button));
            AddElement(new ControllerElement(RightShoulder, "Right Shoulder", ControllerElementType.Button));
            AddElement(new ControllerElement(Select, "Select", ControllerElementType.Button));
            AddElement(new ControllerElement(Start, "Start", ControllerElementType.Button));
            AddElement(new ControllerElement(LeftStickButton, "Left Stick Button", ControllerElementType.Button));
            AddElement(new ControllerElement(RightStickButton, "Right Stick Button", ControllerElementType.Button));
            AddElement(new ControllerElement(DPadUp, "D-Pad Up", ControllerElementType.Button));
            AddElement(new ControllerElement(DPadRight, "D-Pad Right", ControllerElementType.Button));
            AddElement(new ControllerElement(DPadDown, "D-Pad Down", ControllerElementType.Button));
            AddElement(new ControllerElement(DPadLeft, "D-Pad Left", ControllerElementType.Button));
        }

        /// <summary>
        /// Runs a motor at a level from 0 to 1. A duration above 0 ends the vibration after that many
        /// unscaled seconds; otherwise it runs until stopped.
        /// </summary>
        public void SetVibration(int motorIndex, float motorLevel, float duration = 0f, bool stopOtherMotors = false)
        {
            if (motorIndex < 0 || motorIndex >= MotorCount)
                return;
            if (stopOtherMotors)
                StopVibration();
            _motorLevels[motorIndex] = Mathf.Clamp01(motorLevel);
            _motorEndTimes[motorIndex] = duration > 0f ? Time.unscaledTime + duration : float.PositiveInfinity;
        }

        public float GetVibration(int motorIndex)
        {
            if (motorIndex < 0 || motorIndex >= MotorCount)
                return 0f;
            if (Time.unscaledTime >= _motorEndTimes[motorIndex])
                _motorLevels[motorIndex] = 0f;
            return _motorLevels[motorIndex];
        }

        public void StopVibration()
        {
            for (int i = 0; i < MotorCount; i++)
                _motorLevels[i] = 0f;
        }
    }
}
