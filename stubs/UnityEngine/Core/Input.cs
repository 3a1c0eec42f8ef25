// Stand-in for the Unity engine (UnityEngine.Input, KeyCode, Screen, Resolution, FullScreenMode, Cursor): legacy input
// where nothing is pressed unless the start or a test presses it, and a screen that holds what it is given.
//
// Pressing (stand-in API): Input.Press(KeyCode) / Input.Release(KeyCode), Input.PressButton(string) /
// Input.ReleaseButton(string), Input.SetAxis(string, float). A press or release made between frames (or during one)
// shows in GetKeyDown/GetKeyUp/GetButtonDown/GetButtonUp/anyKeyDown during the next frame only; GetKey/GetButton/anyKey
// stay true until released.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        // The keys of the Rewired stand-in's default keyboard map, so that its presses reach anyKey too.
        Backspace = 8, Return = 13, Escape = 27, Space = 32, A = 97, S = 115, Z = 122,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, F1 = 282,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
        Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        C = 99, F = 102, M = 109, N = 110, U = 117, V = 118, X = 120,
        RightShift = 303,
        LeftShift = 304
    }

    public static class Input
    {
        private static readonly HashSet<string> s_Held = new HashSet<string>();
        private static readonly HashSet<string> s_Down = new HashSet<string>();
        private static readonly HashSet<string> s_Up = new HashSet<string>();
        private static readonly HashSet<string> s_PendingDown = new HashSet<string>();
        private static readonly HashSet<string> s_PendingUp = new HashSet<string>();
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        private static string Key(KeyCode key) => "key:" + key.ToString();
        private static string Button(string name) => "button:" + name;

        public static void Press(KeyCode key) => PressName(Key(key));
        public static void Release(KeyCode key) => ReleaseName(Key(key));
        public static void PressButton(string buttonName) => PressName(Button(buttonName));
        public static void ReleaseButton(string buttonName) => ReleaseName(Button(buttonName));

        private static void PressName(string name)
        {
            s_PendingUp.Remove(name);
            s_PendingDown.Add(name);
        }

        private static void ReleaseName(string name)
        {
            s_PendingDown.Remove(name);
            s_PendingUp.Add(name);
        }

        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            foreach (string n in s_PendingDown)
            {
                if (s_Held.Add(n)) s_Down.Add(n);
            }
            foreach (string n in s_PendingUp)
            {
                if (s_Held.Remove(n)) s_Up.Add(n);
            }
            s_PendingDown.Clear();
            s_PendingUp.Clear();
        }

        internal static void ResetAll()
        {
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_PendingDown.Clear();
            s_PendingUp.Clear();
            s_Axes.Clear();
        }

        public static bool GetKey(KeyCode key) => s_Held.Contains(Key(key));
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(Key(key));
        public static bool GetButtonDown(string buttonName) => s_Down.Contains(Button(buttonName));
        public static bool anyKey => s_Held.Count > 0;
        public static bool anyKeyDown => s_Down.Count > 0;
    }

    public enum FullScreenMode
    {
        ExclusiveFullScreen = 0,
        FullScreenWindow = 1,
        MaximizedWindow = 2,
        Windowed = 3
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0} x {1} @ {2}Hz", width, height, refreshRate);
    }

    public static class Screen
    {
        private static readonly Resolution[] s_Resolutions =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 }
        };

        private static int s_Width;
        private static int s_Height;
        private static FullScreenMode s_Mode;

        static Screen() { ResetScreen(); }

        internal static void ResetScreen()
        {
            s_Width = 1920;
            s_Height = 1080;
            s_Mode = FullScreenMode.FullScreenWindow;
        }

        public static int width => s_Width;
        public static int height => s_Height;

        /// <summary>
        /// A fixed list, unlike Unity, which lists the resolutions the display supports.
        /// </summary>
        public static Resolution[] resolutions => (Resolution[])s_Resolutions.Clone();

        /// <summary>
        /// The refresh rate always reads 60 here, unlike Unity, which reports the display's own
        /// rate.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = s_Width, height = s_Height, refreshRate = 60 };

        public static FullScreenMode fullScreenMode
        {
            get => s_Mode;
            set => s_Mode = value;
        }

        /// <summary>
        /// preferredRefreshRate is ignored here, unlike Unity, which uses it when switching mode.
        /// </summary>
        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode, int preferredRefreshRate = 0)
        {
            s_Width = width;
            s_Height = height;
            s_Mode = fullscreenMode;
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            SetResolution(width, height, fullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed);
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }
}
