// Stand-in for the Unity engine (UnityEngine): Time, Input, Application, Screen, GUI, Debug and Physics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 and read-only here, whereas Unity's fixedDeltaTime defaults to 0.02 but
        /// can be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float time { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode { None = 0, Escape = 27 }

    /// <summary>Input state of the current frame, the same for every script; Engine.Tap and Engine.Key feed it.</summary>
    public static class Input
    {
        internal static readonly Queue<(Vector3 down, Vector3 up)> taps = new Queue<(Vector3, Vector3)>();
        static Vector3 release;
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        static bool down, held, up;

        internal static void NextFrame()
        {
            keys.Clear();
            keys.UnionWith(pendingKeys);
            pendingKeys.Clear();
            down = up = false;
            if (held)
            {
                held = false;
                up = true;
                mousePosition = release;
            }
            else if (taps.Count > 0)
            {
                (mousePosition, release) = taps.Dequeue();
                down = held = true;
            }
        }

        internal static void Reset()
        {
            taps.Clear();
            pendingKeys.Clear();
            keys.Clear();
            down = held = up = false;
            mousePosition = default(Vector3);
        }

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only button 0 is ever pressed in this stub; Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum RuntimePlatform { WindowsEditor, LinuxPlayer }
    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, French, German, Japanese, Korean, Spanish, Unknown }

    public static class Application
    {
        /// <summary>The load happens at the end of the current frame (Engine.Frame).</summary>
        public static void LoadLevel(int index) => Engine.pendingLevel = index;
        public static void LoadLevel(string name) => Engine.pendingLevel = name;
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; } = "";

        public static void Quit()
        {
            foreach (var c in Engine.Components()) Engine.Call(c, "OnApplicationQuit");
            Engine.QuitRequested = true;
        }

        public static NetworkReachability internetReachability => Engine.Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage => Engine.Language;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed size here, whereas Unity reports the actual screen or window resolution.
        /// </summary>
        public static int width => 640;
        public static int height => 1136;
    }

    public static class GUI
    {
        /// <summary>
        /// Only records the text and ignores the position, drawing nothing; Unity draws the label.
        /// </summary>
        public static void Label(Rect position, string text) => Engine.Labels.Add(text);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            if (Engine.Verbose) Console.Error.WriteLine(message);
        }

        /// <summary>
        /// Warnings go through Log here, so they print only when Engine.Verbose is set, whereas
        /// Unity always logs them as warnings.
        /// </summary>
        public static void LogWarning(object message) => Log(message);
    }

    public static class Physics
    {
        /// <summary>Hits the nearest (smallest z) enabled BoxCollider on an active scene object, not wholly behind the ray's origin, containing the ray's x/y.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            float best = float.PositiveInfinity;
            foreach (var go in Engine.objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components)
                {
                    if (!(c is BoxCollider b) || !b.enabled) continue;
                    Vector3 s = go.transform.lossyScale, p = go.transform.position + Transform.Map(b.center, s, (x, y) => x * y);
                    if (Math.Abs(ray.origin.x - p.x) <= Math.Abs(b.size.x * s.x) / 2 && Math.Abs(ray.origin.y - p.y) <= Math.Abs(b.size.y * s.y) / 2 && p.z < best
                        && p.z + Math.Abs(b.size.z * s.z) / 2 >= ray.origin.z)
                    {
                        best = p.z;
                        hitInfo = new RaycastHit(b);
                    }
                }
            }
            return hitInfo.collider != null;
        }
    }
}
