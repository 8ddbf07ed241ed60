// Stand-in for the Unity engine (a plain one, not Unity): value types, static services and the
// components the scripts use. Components hold their values; sounds, particles and animator
// triggers are recorded in Host.played for the host to see.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    /// <summary>Kept as Euler angles in degrees, each in [0, 360).</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles { get; private set; }
        public static Quaternion identity => Euler(0, 0, 0);
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(Wrap(x), Wrap(y), Wrap(z)) };
        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
        static float Wrap(float a) => (a % 360 + 360) % 360;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Rad2Deg = 57.29578f;
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>The maximum is excluded.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>Both ends are included.</summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>The frame's step times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode { Space, Escape }
    public enum TouchPhase { Began }
    public struct Touch { public TouchPhase phase; }

    /// <summary>What the host set for this frame.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static Touch[] touchList = new Touch[0];
        internal static bool mouseDown;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// Only button 0 can report a press here; Unity's GetMouseButtonDown also answers for the
        /// other buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static int touchCount => touchList.Length;
        public static Touch[] touches => touchList;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// Always false in this stub; Unity gives true while running inside the Editor.
        /// </summary>
        public static bool isEditor => false;
        public static int targetFrameRate { get; set; }
        /// <summary>Set by the host; reachable by default.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void Quit() => Host.quitRequested = true;
        /// <summary>
        /// Only prints the address; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL: " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 here; Unity reports the current screen's pixel size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Resources
    {
        /// <summary>
        /// Empty in this stub and returns nothing; Unity frees unreferenced assets and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
    }

    public enum TextAnchor { UpperLeft }
    public class GUIStyleState { public Color textColor; }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>
        /// Draws nothing and ignores position and style, only keeping the text; Unity's GUI.Label
        /// draws the label during OnGUI.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => Host.guiText = text;
    }

    /// <summary>Kept in the JSON file that PLAYERPREFS_FILE names (playerprefs.json by default).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string file => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json";

        static Dictionary<string, string> Values => values ??= File.Exists(file)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
            : new Dictionary<string, string>();

        public static int GetInt(string key) => int.TryParse(GetString(key), out int i) ? i : 0;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : "";

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Rewrites the whole file on every set; Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            File.WriteAllText(file, JsonSerializer.Serialize(Values));
        }
    }

    /// <summary>The local platform: the player signs in at once, scores are kept per board.</summary>
    public static class Social
    {
        static readonly Dictionary<string, long> boards = new Dictionary<string, long>();
        public static LocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (localUser.authenticated)
                boards[board] = Math.Max(score, boards.TryGetValue(board, out long best) ? best : 0);
            callback(localUser.authenticated);
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("Leaderboards: " + (boards.Count == 0 ? "no scores yet" : string.Join(", ", boards.Select(b => b.Key + " best " + b.Value))));
        }
    }

    public class LocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public enum RigidbodyType2D { Dynamic, Kinematic }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;
        public float gravityScale = 1;
        public bool freezeRotation;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D { }

    /// <summary>A contact the host reports.</summary>
    public class Collision2D
    {
        public Collision2D(Collider2D collider) { this.collider = collider; }
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) => Host.played.Add("trigger:" + name);
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() => Host.played.Add("sound:" + clip?.name);
    }

    public class ParticleSystem : Component
    {
        public void Play() => Host.played.Add("particles");
    }
}

namespace UnityEngine.Serialization { }

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        internal static bool pointerOverUI;
        public static EventSystem current { get; } = new EventSystem();
        /// <summary>True only on a frame the host said the pointer is over UI.</summary>
        public bool IsPointerOverGameObject() => pointerOverUI;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    /// <summary>A load is built at the start of the next frame, an unload done at the end of this one.</summary>
    public static class SceneManager
    {
        public static int sceneCount => Host.scenes.Count;

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single)
                Host.toUnload.AddRange(Host.scenes);
            Host.toLoad.Add(sceneBuildIndex);
        }

        /// <summary>The first loaded scene of that build index.</summary>
        public static void UnloadSceneAsync(int sceneBuildIndex)
        {
            Host.Scene s = Host.scenes.FirstOrDefault(x => x.buildIndex == sceneBuildIndex);
            if (s != null && !Host.toUnload.Contains(s))
                Host.toUnload.Add(s);
        }
    }
}

namespace UnityEngine.Video
{
    /// <summary>Prepares over a frame; playing holds until stopped.</summary>
    public class VideoPlayer : Behaviour
    {
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public void Prepare() => Host.Post(() => isPrepared = true);
        public void Play() => isPlaying = true;

        public void Stop()
        {
            isPlaying = false;
            isPrepared = false;
        }
    }
}
