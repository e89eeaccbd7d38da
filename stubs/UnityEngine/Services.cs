// Stand-in for Unity's engine services: time, screen, saved preferences, application, log,
// downloads, yield instructions, camera, sound and the inspector attributes. The sound device
// and the browser are not rebuilt: a played clip and an opened URL are written to Engine.Log.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum RuntimePlatform { Android, IPhonePlayer, WindowsPlayer, LinuxPlayer }
    public enum ScreenOrientation { LandscapeLeft, LandscapeRight }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime => Engine.FrameTime * timeScale;
    }

    public static class Screen
    {
        public static int sleepTimeout;
        public static ScreenOrientation orientation;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for the process, unlike Unity, which writes them to disk for
        /// later runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : string.Empty;
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        /// <summary>Android, the game's target; a test may set another.</summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static int loadedLevel => Engine.current_scene;

        public static void OpenURL(string url) => Engine.Write("OpenURL " + url);
        public static void Quit() => Engine.Quitting = true;
        public static void LoadLevel(int index) => Engine.loads.Add(new AsyncOperation { scene = index, allowSceneActivation = true });
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Write(message?.ToString());
        public static void LogError(object message) => Engine.Write("Error: " + message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal int scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation;
    }

    /// <summary>A real HTTP GET in the background: text on success, error on failure.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        volatile bool done;
        public string text, error;
        public bool isDone => done;

        public WWW(string url)
        {
            Task.Run(async () =>
            {
                try { text = await client.GetStringAsync(url); }
                catch (Exception e) { error = e.Message; }
                done = true;
            });
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// volumeScale is ignored here, while Unity scales the clip's loudness by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => Engine.Write("sound " + clip.name);
    }

    public class Sprite : Object { }
    public class SpriteRenderer : Component { }
    public class GUISkin : Object { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// min and max are dropped here, while Unity keeps them to clamp the field and draw an
        /// inspector slider.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }
}
