// Stand-in for the Rewired input plug-in (Rewired.Player): a player owns controllers and their
// controller maps; its actions read the elements through the enabled maps. Action values are read
// once per engine frame (ReInput.Sync), so GetButtonDown/Up compare this frame with the one before.
using System;
using System.Collections.Generic;

namespace Rewired
{
    public sealed class Player
    {
        Dictionary<int, float> _current = new Dictionary<int, float>();
        Dictionary<int, float> _previous = new Dictionary<int, float>();

        public int id { get; }
        public string name { get; }
        public ControllerHelper controllers { get; }

        internal Player(int id, string name)
        {
            this.id = id;
            this.name = name;
            controllers = new ControllerHelper(this);
        }

        public bool GetButton(int actionId)
        {
            ReInput.Sync();
            return Controller.IsActive(Read(_current, actionId));
        }

        public bool GetButtonDown(int actionId)
        {
            ReInput.Sync();
            return Controller.IsActive(Read(_current, actionId)) && !Controller.IsActive(Read(_previous, actionId));
        }

        public bool GetButtonUp(int actionId)
        {
            ReInput.Sync();
            return !Controller.IsActive(Read(_current, actionId)) && Controller.IsActive(Read(_previous, actionId));
        }

        /// <summary>The action's value from -1 to 1, unfiltered.</summary>
        public float GetAxisRaw(int actionId)
        {
            ReInput.Sync();
            return Read(_current, actionId);
        }

        /// <summary>Any button of the player's controllers held, whatever it is mapped to.</summary>
        public bool GetAnyButton()
        {
            foreach (Controller controller in controllers.Controllers)
            {
                if (controller.AnyButton(false))
                    return true;
            }
            return false;
        }

        /// <summary>Any button of the player's controllers pressed this frame.</summary>
        public bool GetAnyButtonDown()
        {
            foreach (Controller controller in controllers.Controllers)
            {
                if (controller.AnyButton(true))
                    return true;
            }
            return false;
        }

        /// <summary>Sets a motor on every joystick of the player.</summary>
        public void SetVibration(int motorIndex, float motorLevel, float duration = 0f, bool stopOtherMotors = false)
        {
            foreach (Joystick joystick in controllers.Joysticks)
                joystick.SetVibration(motorIndex, motorLevel, duration, stopOtherMotors);
        }

        /// <summary>The motor level of the player's first joystick, 0 without one.</summary>
        public float GetVibration(int motorIndex)
        {
            IList<Joystick> joysticks = controllers.Joysticks;
            return joysticks.Count > 0 ? joysticks[0].GetVibration(motorIndex) : 0f;
        }

        public void StopVibration()
        {
            foreach (Joystick joystick in controllers.Joysticks)
                joystick.StopVibration();
        }

        static float Read(Dictionary<int, float> values, int actionId)
        {
            float value;
            values.TryGetValue(actionId, out value);
            return value;
        }

        /// <summary>Reads every action through the enabled maps; called once per frame after the controllers' snapshot.</summary>
        internal void Snapshot()
        {
            Dictionary<int, float> values = _previous;
            values.Clear();
            foreach (ControllerMap map in controllers.maps.all)
            {
                if (!map.enabled)
                    continue;
                foreach (ActionElementMap elementMap in map.elementMaps)
                {
                    ControllerElement element = map.controller.GetElement(elementMap.elementIdentifierId);
                    if (element == null)
                        continue;
                    float sum;
                    values.TryGetValue(elementMap.actionId, out sum);
                    values[elementMap.actionId] = sum + elementMap.ValueFor(element.current);
                }
            }
            List<int> actionIds = new List<int>(values.Keys);
            foreach (int actionId in actionIds)
                values[actionId] = Math.Max(-1f, Math.Min(1f, values[actionId]));
            _previous = _current;
            _current = values;
        }

        public override string ToString()
        {
            return name;
        }

        /// <summary>Stand-in for Rewired.Player.ControllerHelper: the controllers a player owns.</summary>
        public sealed class ControllerHelper
        {
            readonly Player _player;
            readonly List<Controller> _controllers = new List<Controller>();

            internal ControllerHelper(Player player)
            {
                _player = player;
                maps = new MapHelper();
            }

            public MapHelper maps { get; }

            public IEnumerable<Controller> Controllers
            {
                get { return _controllers.AsReadOnly(); }
            }

            public int joystickCount
            {
                get { return Joysticks.Count; }
            }

            public bool hasKeyboard
            {
                get { return Keyboard != null; }
            }

            public Keyboard Keyboard
            {
                get { return _controllers.Find(c => c is Keyboard) as Keyboard; }
            }

            public IList<Joystick> Joysticks
            {
                get
                {
                    List<Joystick> joysticks = new List<Joystick>();
                    foreach (Controller controller in _controllers)
                    {
                        if (controller is Joystick joystick)
                            joysticks.Add(joystick);
                    }
                    return joysticks;
                }
            }

            public Controller GetController(ControllerType controllerType, int controllerId)
            {
                return _controllers.Find(c => c.type == controllerType && c.id == controllerId);
            }

            internal bool Has(Controller controller)
            {
                return _controllers.Contains(controller);
            }

            /// <summary>Gives the controller its default maps, then whatever the user data store saved for it.</summary>
            internal void Add(Controller controller)
            {
                if (_controllers.Contains(controller))
                    return;
                _controllers.Add(controller);
                foreach (ControllerMap map in DefaultMaps.Build(controller))
                {
                    ReInput.userDataStore.LoadInto(_player, map);
                    maps.all.Add(map);
                }
            }

            internal void Remove(Controller controller)
            {
                _controllers.Remove(controller);
                maps.all.RemoveAll(m => m.controller == controller);
            }
        }

        /// <summary>Stand-in for Rewired.Player.ControllerHelper.MapHelper: the player's controller maps.</summary>
        public sealed class MapHelper
        {
            internal readonly List<ControllerMap> all = new List<ControllerMap>();

            public ControllerMap GetMap(ControllerType controllerType, int controllerId, int categoryId, int layoutId)
            {
                return all.Find(m => m.controllerType == controllerType && m.controllerId == controllerId
                    && m.categoryId == categoryId && m.layoutId == layoutId);
            }

            public IEnumerable<ControllerMap> GetMaps(ControllerType controllerType, int controllerId)
            {
                return all.FindAll(m => m.controllerType == controllerType && m.controllerId == controllerId);
            }

            /// <summary>The bindings of button elements to the action, over all the player's maps.</summary>
            public IEnumerable<ActionElementMap> ButtonMapsWithAction(int actionId, bool skipDisabledMaps)
            {
                List<ActionElementMap> result = new List<ActionElementMap>();
                foreach (ControllerMap map in all)
                {
                    if (skipDisabledMaps && !map.enabled)
                        continue;
                    foreach (ActionElementMap elementMap in map.elementMaps)
                    {
                        if (elementMap.actionId == actionId && elementMap.elementType == ControllerElementType.Button)
                            result.Add(elementMap);
                    }
                }
                return result;
            }

            public void SetAllMapsEnabled(bool state)
            {
                foreach (ControllerMap map in all)
                    map.enabled = state;
            }
        }
    }
}
