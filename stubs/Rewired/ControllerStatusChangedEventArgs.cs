// Stand-in for the Rewired input plug-in (Rewired.ControllerStatusChangedEventArgs): what
// ReInput.ControllerConnectedEvent / ControllerDisconnectedEvent report.
using System;

namespace Rewired
{
    public sealed class ControllerStatusChangedEventArgs : EventArgs
    {
        public string name { get; }
        public int controllerId { get; }
        public ControllerType controllerType { get; }

        internal ControllerStatusChangedEventArgs(string name, int controllerId, ControllerType controllerType)
        {
            this.name = name;
            this.controllerId = controllerId;
            this.controllerType = controllerType;
        }
    }
}
