// Stand-in for the Unity engine (headless): time, screen, input, logging, application and scenes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    public static class Time
    {
        /// <summary>The host runs frames at a fixed 1/30 s.</summary>
        public static float deltaTime = 1f / 30f;
        public static float time;
        public static int frameCount { get { return Engine.frameCount; } }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720 here, whereas Unity reports the real screen size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        static Touch[] touches_ = new Touch[0];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Touch[] touches { get { return (Touch[])touches_.Clone(); } }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>Stand-in only: the host's touches for the coming frame.</summary>
        public static void SetTouches(params Touch[] touches) { touches_ = touches; }

        /// <summary>Stand-in only: the key counts as pressed during the coming frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        internal static void EndFrame() { keysDown.Clear(); touches_ = new Touch[0]; }
        internal static void Clear() { EndFrame(); }
    }

    public static class Application
    {
        public static bool isQuitting;

        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string persistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Assembly-CSharp");

        public static void Quit()
        {
            // Here it only logs and sets isQuitting, whereas a Unity player closes the
            // application.
            Debug.Log("Application.Quit");
            isQuitting = true;
        }

        /// <summary>
        /// Here it only logs the address, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
    }

    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame, as in the engine.</summary>
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }

        public static Scene GetActiveScene() { return new Scene { name = Engine.activeSceneName }; }
    }
}
