// Stand-in for the Unity engine: time, input, the application, PlayerPrefs, Resources, Debug,
// WWW, and the phone app around the engine (the Android activity and its store).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum RuntimePlatform { OSXEditor, IPhonePlayer, Android }

    public static class Application
    {
        /// <summary>
        /// Always Android in this stub, unlike Unity, which reports the platform the player runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static int targetFrameRate { get; set; }

        /// <summary>The save folder: ROCKET_DATA when set, else a folder in the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("ROCKET_DATA")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RocketGame");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static void LoadLevel(string name) => EngineHost.LoadLevel(name);
    }

    public static class PlayerPrefs
    {
        static string loadedFrom;
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static string File_ => Path.Combine(Application.persistentDataPath, "prefs.txt");

        static Dictionary<string, int> Values()
        {
            string file = File_;
            if (loadedFrom == file) return values;
            loadedFrom = file;
            values.Clear();
            if (File.Exists(file))
                foreach (var line in File.ReadAllLines(file).Select(l => l.Split('=')))
                    values[line[0]] = int.Parse(line[1]);
            return values;
        }

        public static int GetInt(string key, int defaultValue = 0) => Values().TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            File.WriteAllLines(loadedFrom, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Resources
    {
        public static Object Load(string path) => EngineHost.resources.TryGetValue(path, out var o) ? o : null;
        public static Object Load(string path, Type type)
        {
            var o = Load(path);
            return type.IsInstanceOfType(o) ? o : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 pixels in this stub, unlike Unity, where Screen gives the real
        /// display size.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
    }

    public enum KeyCode { None, Space }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        public static Touch[] touches { get; set; } = new Touch[0];
        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => released.Contains(key);

        /// <summary>The host's keyboard: a key goes down or comes up.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) held.Add(key);
            else if (held.Remove(key)) released.Add(key);
        }

        internal static void EndFrame() => released.Clear();
    }

    /// <summary>Fetches an http address, or reads a file.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        readonly Task<byte[]> task;

        public WWW(string url)
        {
            task = url.StartsWith("http") ? http.GetByteArrayAsync(url) : Task.Run(() => File.ReadAllBytes(url.Replace("file://", "")));
        }

        public bool isDone => task.IsCompleted;
        public byte[] bytes => task.IsCompletedSuccessfully ? task.Result : new byte[0];
        public string error => task.IsFaulted ? task.Exception.InnerException.Message : null;
        /// <summary>
        /// Does nothing in this stub, unlike Unity's WWW, whose Dispose aborts a download still
        /// running.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaObject : IDisposable
    {
        /// <summary>
        /// Gives the PhoneActivity for currentActivity and null for any other field, whatever the
        /// class, unlike Unity, which reads the Java static field.
        /// </summary>
        public T GetStatic<T>(string fieldName) => (T)(object)(fieldName == "currentActivity" ? PhoneActivity.current : null);
        /// <summary>
        /// Does nothing in this stub, where PhoneActivity overrides it to print, unlike Unity,
        /// where it calls the named Java method.
        /// </summary>
        public virtual void Call(string methodName, params object[] args) { }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }

    /// <summary>
    /// Stand-in for the phone app's activity around the engine. It prints every message the game
    /// sends. As the store it answers a purchase a moment later, unpaid ("-1"), through the game's
    /// DeliverManager object; only a test's own call to AnswerPaid makes it answer paid.
    /// </summary>
    public class PhoneActivity : AndroidJavaObject
    {
        internal static readonly PhoneActivity current = new PhoneActivity();
        static bool paid;

        public static void AnswerPaid(bool value) => paid = value;

        public override void Call(string methodName, params object[] args)
        {
            Console.WriteLine("app: " + methodName + " " + string.Join(" ", args));
            if (methodName != "onUnitySend") return;
            string answer = paid ? (string)args[0] : "-1";
            EngineHost.later.Add((Time.frameCount + 30, () => GameObject.Find("DeliverManager")?.SendMessage("Message", answer)));
        }
    }
}
