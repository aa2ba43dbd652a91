// Stand-in for Unity's Application, Screen, Debug and PlayerPrefs: the host's scene list, a fixed screen, logs to standard error and preferences kept in one file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static LogCallback s_LogCallback;

        public static int targetFrameRate = 60;
        public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;
        public static string absoluteURL { get { return ""; } }
        // Unity's project folder is src/: the folder that holds Game.csproj, found above the program or the working directory.
        public static string dataPath { get { return Path.Combine(ProjectFolder, "Assets"); } }
        internal static string ProjectFolder
        {
            get
            {
                foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                    for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                        if (File.Exists(Path.Combine(d.FullName, "src", "Game.csproj"))) return Path.Combine(d.FullName, "src");
                return Directory.GetCurrentDirectory();
            }
        }

        public static void LoadLevel(string name) { PlayerLoop.RequestLevel(name, false); }
        public static AsyncOperation LoadLevelAsync(string name) { return PlayerLoop.RequestLevel(name, true); }
        public static void Quit() { PlayerLoop.QuitRequested = true; }
        /// <summary>
        /// Only logs the address; Unity's OpenURL opens it in the browser or in the app that
        /// handles it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void RegisterLogCallback(LogCallback handler) { s_LogCallback = handler; }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1136 by 640 screen, where Unity reports the size of the real screen or window.
        /// </summary>
        public static int width { get { return 1136; } }
        public static int height { get { return 640; } }
    }

    public static class Debug
    {
        /// <summary>
        /// Always false here, while Unity gives true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }

        static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Error.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
            LogCallback(text, stackTrace, type);
        }
        static void LogCallback(string text, string stackTrace, LogType type)
        {
            Application.LogCallback callback = Application.s_LogCallback;
            if (callback != null) callback(text, stackTrace, type);
        }

        public static void Log(object message) { Write(LogType.Log, message, ""); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, ""); }
        public static void LogError(object message) { Write(LogType.Error, message, Environment.StackTrace); }
        public static void LogException(Exception exception)
        {
            string text = exception.GetType().Name + ": " + exception.Message;
            Console.Error.WriteLine("Exception: " + text + Environment.NewLine + exception.StackTrace);
            LogCallback(text, exception.StackTrace ?? "", LogType.Exception);
        }
        /// <summary>
        /// These three do nothing here; in Unity, DrawLine draws a line in the Scene view and Break
        /// pauses the editor.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void Break() { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_Values;

        // The folder comes from the setting PROGRAM_PREFS_DIR, else .playerprefs in the working directory.
        internal static string FilePath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("PROGRAM_PREFS_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), ".playerprefs");
                return Path.Combine(dir, "playerprefs.json");
            }
        }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (s_Values == null) Reload();
                return s_Values;
            }
        }

        // Reads the file again, as a new start of the game would.
        internal static void Reload()
        {
            string path = FilePath;
            s_Values = File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
                : new Dictionary<string, JsonElement>();
        }

        static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
        }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static float GetFloat(string key, float defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static void Save()
        {
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(Values));
        }
    }
}
