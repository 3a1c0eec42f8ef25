// Stand-in for the Unity engine (UnityEngine.Application, Debug, LogType, SystemLanguage, PlayerPrefs, Resources):
// the data folder (settable by the start and the tests), quitting, log messages printed to the console and raised
// through Application.logMessageReceived, and player preferences kept in a file in the data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public enum SystemLanguage
    {
        English = 10,
        Spanish = 34,
        Unknown = 42
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");

        public static event LogCallback logMessageReceived;

        // Settable here (the engine picks it itself) so that the start and the tests choose the folder.
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            set
            {
                s_PersistentDataPath = value;
                PlayerPrefs.Forget();
            }
        }

        /// <summary>
        /// Fixed values here, unlike Unity, where both depend on running in the editor and in play
        /// mode.
        /// </summary>
        public static bool isEditor => false;
        public static bool isPlaying => true;

        // Settable so that the start and the tests can choose the machine's language.
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        /// <summary>
        /// Setting this changes nothing here, because frames always advance by
        /// EngineLoop.FrameTime; Unity paces its frames by it.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Only sets a flag; frames keep running until the caller stops, unlike Unity, which ends
        /// the process.
        /// </summary>
        public static void Quit() => EngineLoop.QuitRequested = true;

        /// <summary>
        /// Only logs the URL, unlike Unity, which opens it with the system's handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        internal static bool HasLogListeners => logMessageReceived != null;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handlers = logMessageReceived;
            if (handlers == null) return;
            try
            {
                handlers(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Exception in a log handler: " + e);
            }
        }

        internal static void ResetState()
        {
            // A new run of the program: no listener of the last one's log is left.
            logMessageReceived = null;
            systemLanguage = SystemLanguage.English;
            targetFrameRate = -1;
        }
    }

    public static class Debug
    {
        private static void Write(LogType type, string message, string stackTrace)
        {
            string prefix = type == LogType.Log ? "" : "[" + type + "] ";
            Console.WriteLine(prefix + message);
            Application.RaiseLog(message, stackTrace ?? (Application.HasLogListeners ? Environment.StackTrace : ""), type);
        }

        private static string Text(object message) => message == null ? "Null" : Convert.ToString(message, CultureInfo.InvariantCulture);

        public static void Log(object message) => Write(LogType.Log, Text(message), null);
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Write(LogType.Warning, Text(message), null);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Write(LogType.Error, Text(message), null);
        public static void LogError(object message, Object context) => LogError(message);

        public static void LogException(Exception exception) => LogException(exception, null);

        public static void LogException(Exception exception, Object context)
        {
            if (exception == null) return;
            string condition = exception.GetType().Name + ": " + exception.Message;
            Console.WriteLine("[Exception] " + exception);
            Application.RaiseLog(condition, exception.StackTrace ?? "", LogType.Exception);
        }

        public static void LogFormat(string format, params object[] args) => Log(string.Format(CultureInfo.InvariantCulture, format, args));
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(CultureInfo.InvariantCulture, format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(CultureInfo.InvariantCulture, format, args));

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    // Kept in PlayerPrefs.json in Application.persistentDataPath; loaded on first use, written by Save (and at quit).
    public static class PlayerPrefs
    {
        private sealed class Entry
        {
            public string Kind { get; set; }
            public string Value { get; set; }
        }

        private static Dictionary<string, Entry> s_Values;
        private static string s_LoadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, Entry> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, Entry>();
                s_LoadedFrom = FilePath;
                if (File.Exists(s_LoadedFrom))
                {
                    try
                    {
                        s_Values = JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(s_LoadedFrom)) ?? s_Values;
                    }
                    catch (Exception e)
                    {
                        Debug.LogWarning("PlayerPrefs file could not be read: " + e.Message);
                    }
                }
                return s_Values;
            }
        }

        // Drops what is held in memory, so the next access reads the file of the current data folder.
        internal static void Forget()
        {
            s_Values = null;
            s_LoadedFrom = null;
        }

        private static void Set(string key, string kind, string value) => Values[key] = new Entry { Kind = kind, Value = value };

        private static string Get(string key, string kind) =>
            Values.TryGetValue(key, out Entry e) && e.Kind == kind ? e.Value : null;

        public static void SetInt(string key, int value) => Set(key, "int", value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "string", value ?? "");

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, "int");
            return v != null ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue)
        {
            string v = Get(key, "float");
            return v != null ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, "string") ?? defaultValue;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();

        public static void Save()
        {
            if (s_Values == null) return;
            string path = s_LoadedFrom ?? FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(s_Values));
        }
    }

    public static class Resources
    {
        // The array is of the asked type, as the engine's is, so that callers may cast it.
        public static Object[] FindObjectsOfTypeAll(Type type) => World.ToTypedArray(World.FindAll(type), type);
    }
}
