// Stand-in for the Rewired input plug-in (Rewired.ReInput): the entry point. It holds the players
// (ids 0-3 take gamepads, id 4 the keyboard, as the game's InputMethodEnum.GetId expects), the
// devices (one keyboard and the gamepads connected through ReInput.controllers.ConnectJoystick), the
// user data store and the connect/disconnect events. Device state is read once per engine frame,
// lazily at the first query of a frame (Time.frameCount), so callers need no update order; the
// InputManager's Update also drives the InputMapper. EngineLoop.Reset starts it afresh.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        const int GamepadPlayerCount = 4;
        const int KeyboardPlayerId = 4;

        static readonly List<Player> PlayerList = new List<Player>();
        static Player SystemPlayer;
        static Keyboard TheKeyboard;
        static readonly List<Joystick> ConnectedJoysticks = new List<Joystick>();
        static readonly List<InputMapper> ListeningMappers = new List<InputMapper>();
        static readonly List<InputManager> Managers = new List<InputManager>();
        static int NextJoystickId;
        static bool Initialized;
        static int SyncedFrame = -1;
        static int MapperFrame = -1;

        static ReInput()
        {
            EngineLoop.OnReset += Reset;
        }

        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        public static PlayerHelper players { get; } = new PlayerHelper();
        public static ControllerHelper controllers { get; } = new ControllerHelper();
        public static UserDataStore userDataStore { get; } = new UserDataStore();

        /// <summary>True while an InputManager is alive.</summary>
        public static bool isReady
        {
            get { return Managers.Count > 0; }
        }

        static void EnsureInitialized()
        {
            if (Initialized)
                return;
            Initialized = true;
            for (int i = 0; i < GamepadPlayerCount; i++)
                PlayerList.Add(new Player(i, "Player" + i));
            PlayerList.Add(new Player(KeyboardPlayerId, "Keyboard"));
            SystemPlayer = new Player(-1, "System");
            TheKeyboard = new Keyboard();
            PlayerList[KeyboardPlayerId].controllers.Add(TheKeyboard);
            foreach (Joystick joystick in ConnectedJoysticks)
                AssignJoystick(joystick);
        }

        static void AssignJoystick(Joystick joystick)
        {
            for (int i = 0; i < GamepadPlayerCount; i++)
            {
                if (PlayerList[i].controllers.joystickCount == 0)
                {
                    PlayerList[i].controllers.Add(joystick);
                    return;
                }
            }
        }

        static Player OwnerOf(Controller controller)
        {
            foreach (Player player in PlayerList)
            {
                if (player.controllers.Has(controller))
                    return player;
            }
            return null;
        }

        internal static IEnumerable<Player> AllPlayers
        {
            get
            {
                EnsureInitialized();
                return PlayerList;
            }
        }

        /// <summary>Reads every device and every player's actions once per engine frame.</summary>
        internal static void Sync()
        {
            EnsureInitialized();
            int frame = Time.frameCount;
            if (frame == SyncedFrame)
                return;
            SyncedFrame = frame;
            TheKeyboard.Snapshot();
            foreach (Joystick joystick in ConnectedJoysticks)
                joystick.Snapshot();
            foreach (Player player in PlayerList)
                player.Snapshot();
        }

        /// <summary>The per-frame work of the InputManager: device state and the listening InputMappers, once a frame.</summary>
        internal static void Update()
        {
            Sync();
            int frame = Time.frameCount;
            if (frame == MapperFrame)
                return;
            MapperFrame = frame;
            foreach (InputMapper mapper in ListeningMappers.ToArray())
                mapper.Poll();
        }

        internal static void AddListening(InputMapper mapper)
        {
            if (!ListeningMappers.Contains(mapper))
                ListeningMappers.Add(mapper);
        }

        internal static void RemoveListening(InputMapper mapper)
        {
            ListeningMappers.Remove(mapper);
        }

        internal static void ManagerAwake(InputManager manager)
        {
            EnsureInitialized();
            if (!Managers.Contains(manager))
                Managers.Add(manager);
        }

        internal static void ManagerDestroyed(InputManager manager)
        {
            Managers.Remove(manager);
        }

        /// <summary>
        /// Run by EngineLoop.Reset: forgets every device, player, map and listener, as if the program
        /// started again (saved maps stay in the user data store).
        /// </summary>
        static void Reset()
        {
            foreach (Joystick joystick in ConnectedJoysticks)
                joystick.isConnected = false;
            ConnectedJoysticks.Clear();
            PlayerList.Clear();
            SystemPlayer = null;
            TheKeyboard = null;
            ListeningMappers.Clear();
            Managers.Clear();
            Initialized = false;
            SyncedFrame = -1;
            MapperFrame = -1;
            ControllerConnectedEvent = null;
            ControllerDisconnectedEvent = null;
        }

        /// <summary>Stand-in for Rewired.ReInput.PlayerHelper.</summary>
        public sealed class PlayerHelper
        {
            internal PlayerHelper()
            {
            }

            /// <summary>The player with that id; an id no player has gives the system player, which owns no controllers.</summary>
            public Player GetPlayer(int playerId)
            {
                EnsureInitialized();
                Player player = PlayerList.Find(p => p.id == playerId);
                return player ?? SystemPlayer;
            }

            public IList<Player> Players
            {
                get
                {
                    EnsureInitialized();
                    return PlayerList.AsReadOnly();
                }
            }
        }

        /// <summary>Stand-in for Rewired.ReInput.ControllerHelper, plus the connect/disconnect API for the start program and tests.</summary>
        public sealed class ControllerHelper
        {
            internal ControllerHelper()
            {
            }

            public int joystickCount
            {
                get { return ConnectedJoysticks.Count; }
            }

            public IList<Joystick> Joysticks
            {
                get { return ConnectedJoysticks.AsReadOnly(); }
            }

            public Keyboard Keyboard
            {
                get
                {
                    EnsureInitialized();
                    return TheKeyboard;
                }
            }

            /// <summary>
            /// Connect API: plugs in a gamepad. It goes to the first of players 0-3 without a joystick
            /// (none free: it stays unassigned), then ControllerConnectedEvent is raised.
            /// </summary>
            public Joystick ConnectJoystick(string hardwareName, Guid hardwareTypeGuid)
            {
                EnsureInitialized();
                Joystick joystick = new Joystick(NextJoystickId++, hardwareName, hardwareTypeGuid);
                ConnectedJoysticks.Add(joystick);
                AssignJoystick(joystick);
                ControllerConnectedEvent?.Invoke(new ControllerStatusChangedEventArgs(joystick.name, joystick.id, ControllerType.Joystick));
                return joystick;
            }

            /// <summary>Connect API: plugs in a gamepad of no known hardware type.</summary>
            public Joystick ConnectJoystick()
            {
                return ConnectJoystick("Gamepad", Guid.Empty);
            }

            /// <summary>Disconnect API: unplugs a gamepad, takes it from its player, then raises ControllerDisconnectedEvent.</summary>
            public void DisconnectJoystick(Joystick joystick)
            {
                if (!ConnectedJoysticks.Remove(joystick))
                    return;
                joystick.isConnected = false;
                joystick.StopVibration();
                Player owner = OwnerOf(joystick);
                if (owner != null)
                    owner.controllers.Remove(joystick);
                foreach (InputMapper mapper in ListeningMappers.ToArray())
                    mapper.OnControllerRemoved(joystick);
                ControllerDisconnectedEvent?.Invoke(new ControllerStatusChangedEventArgs(joystick.name, joystick.id, ControllerType.Joystick));
            }
        }
    }
}
