// A plain stand-in for the Unity engine: time, screen, application, input, logging, scenes and the web.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>Scaled seconds since the start; WaitForSeconds and delayed Destroy count on it.</summary>
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

        internal static void Advance(float unscaled)
        {
            unscaledDeltaTime = unscaled;
            deltaTime = unscaled * timeScale;
            time += deltaTime;
            unscaledTime += unscaled;
        }
        internal static void Reset() { timeScale = 1f; time = unscaledTime = deltaTime = unscaledDeltaTime = 0f; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    /// <summary>The size comes from the SCREEN setting, such as 2340x1080; else 1920x1080.</summary>
    public static class Screen
    {
        public static int sleepTimeout;
        public static int width { get { return Size(0, 1920); } }
        public static int height { get { return Size(1, 1080); } }
        static int Size(int part, int fallback)
        {
            string[] parts = (Environment.GetEnvironmentVariable("SCREEN") ?? "").Split('x');
            return parts.Length == 2 && int.TryParse(parts[part], out int value) && value > 0 ? value : fallback;
        }
    }

    public enum SystemLanguage { English, Russian }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>Russian when the LANG setting starts with "ru", else English.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                return lang.StartsWith("ru", StringComparison.OrdinalIgnoreCase) ? SystemLanguage.Russian : SystemLanguage.English;
            }
        }
    }

    public enum KeyCode { T = 116 }

    /// <summary>Keys and axes are set from outside: by the start program's commands or by a test.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }

        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        internal static void Reset() { keys.Clear(); axes.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>A real HTTP GET in the background; text is empty when it fails.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromMinutes(1) };
        readonly Task<string> request;

        public WWW(string url)
        {
            request = Task.Run(async () =>
            {
                try { return await client.GetStringAsync(url); }
                catch (Exception) { return ""; }
            });
        }
        public bool isDone { get { return request.IsCompleted; } }
        public string text { get { return request.IsCompleted ? request.Result : ""; } }
        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>Scenes are swapped at the end of the frame; LoadSceneAsync rises over a few frames first.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.LoadSceneAsync(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
    }
}
