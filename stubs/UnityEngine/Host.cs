// Stand-in for the part of the Unity engine that the host program drives (registered scene
// builders, the frame loop, the mouse, and the prefab mode in which new objects stay out of the
// scene), and for its small services: Time, Input, Camera, audio, GUIText, Application, Random
// and SystemInfo.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>The length of one frame, unscaled.</summary>
        public static float FrameSeconds = 0.02f;
        /// <summary>While true, new objects are prefabs: outside the scene, never updated or found.</summary>
        public static bool PrefabMode;
        internal static bool Building;
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>The errors that scripts threw, as Unity would log them.</summary>
        public static readonly List<string> Errors = new List<string>();
        public static Action<string> SceneLoaded;
        public static bool QuitRequested;

        public static void RegisterScene(string name, Action builder) { Scenes[name] = builder; }

        /// <summary>Loads a scene at once, as the player does with the first scene.</summary>
        public static void LoadScene(string name)
        {
            Runtime.PendingLevel = name;
            Runtime.Load();
        }

        public static IEnumerable<GameObject> Roots { get { return Runtime.Roots.ToArray(); } }

        /// <summary>Runs one frame; input, such as a UI click, comes after the behaviours' LateUpdate.</summary>
        public static void Frame(Action input = null)
        {
            Time.Advance();
            Input.BeginFrame();
            Runtime.Frame(input);
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += FrameSeconds) Frame();
        }

        /// <summary>Moves the mouse to a screen point, pressed or not; it takes effect next frame.</summary>
        public static void Mouse(float x, float y, bool pressed)
        {
            Input.next = new Vector3(x, y, 0);
            Input.nextPressed = pressed;
        }

        /// <summary>Finds an object by path from a root object, "/Root/Child", inactive ones too.</summary>
        public static GameObject Find(string path)
        {
            Transform found = Transform.FindFromRoot(path.StartsWith("/") ? path : "/" + path);
            return found == null ? null : found.gameObject;
        }

        public static IEnumerable<Component> Components(GameObject go) { return go.components.ToArray(); }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        internal static void Advance() { deltaTime = Host.FrameSeconds * timeScale; }
    }

    public static class Input
    {
        internal static Vector3 next;
        internal static bool nextPressed;
        static bool pressed, down, up;
        public static Vector3 mousePosition { get; private set; }
        internal static void BeginFrame()
        {
            down = nextPressed && !pressed;
            up = !nextPressed && pressed;
            pressed = nextPressed;
            mousePosition = next;
        }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
    }

    /// <summary>One world unit per screen pixel; the screen is 1280 x 720 around the camera.</summary>
    public class Camera : Behaviour
    {
        public static Camera[] allCameras
        {
            get { return Runtime.SceneObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).Where(c => c != null && c.enabled).ToArray(); }
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(p.x + c.x - 640, p.y + c.y - 360, p.z + c.z);
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>Nothing is heard here.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public class GUIText : Behaviour
    {
        public string text;
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string loadedLevelName { get; internal set; }
        public static void LoadLevel(string name) { Runtime.PendingLevel = name; }
        public static void LoadLevelAsync(string name) { Runtime.PendingLevel = name; }
        public static void Quit() { Host.QuitRequested = true; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int seed { set { random = new System.Random(value); } }
        public static int Range(int min, int max) { return min >= max ? min : random.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class SystemInfo
    {
        /// <summary>A stable id made from this machine's name.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }
}
