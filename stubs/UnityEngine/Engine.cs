// Stand-in for the Unity engine (UnityEngine): the host side that runs frames, levels, prefabs and the script life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Drives the stand-in engine: scenes, prefabs, frames, input and settings for the example and tests.</summary>
    public static class Engine
    {
        internal sealed class Pending
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float at;
        }

        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        internal static object pendingLevel;
        static bool building;
        static int frame;
        static float fixedTime;

        public static string PrefsFile { get { return PlayerPrefs.File; } set { PlayerPrefs.File = value; } }
        public static bool Offline { get; set; }
        public static SystemLanguage Language { get; set; } = SystemLanguage.English;
        public static bool Verbose { get; set; }
        public static bool QuitRequested { get; set; }
        public static List<string> Labels { get; } = new List<string>();
        /// <summary>Exceptions thrown by scripts; as in Unity they are logged (stderr) and the frame goes on.</summary>
        public static List<Exception> Errors { get; } = new List<Exception>();
        public static IEnumerable<GameObject> Objects => objects.ToArray();

        public static void AddScene(int index, string name, Action build) => scenes[index] = (name, build);

        public static GameObject CreatePrefab(string name) => new GameObject(name, true);

        public static void Tap(float x, float y) => Swipe(x, y, x, y);

        /// <summary>Presses the mouse at (x1, y1) for one frame and releases it at (x2, y2) the next.</summary>
        public static void Swipe(float x1, float y1, float x2, float y2) =>
            Input.taps.Enqueue((new Vector3(x1 + Screen.width / 2f, y1 + Screen.height / 2f, 0), new Vector3(x2 + Screen.width / 2f, y2 + Screen.height / 2f, 0)));

        public static void Key(KeyCode key) => Input.pendingKeys.Add(key);

        /// <summary>The app leaves the screen (true) or comes back (false): OnApplicationPause(bool) to every script.</summary>
        public static void Pause(bool paused) => Send("OnApplicationPause", paused);

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Frame();
        }

        public static void Frame(float dt = 1f / 60f)
        {
            frame++;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            Input.NextFrame();
            foreach (var go in objects.ToArray()) Activate(go);
            foreach (var c in Components())
                if (c.awoken && !c.started && Live(c))
                {
                    c.started = true;
                    if (Call(c, "Start") is IEnumerator e) ((MonoBehaviour)c).StartCoroutine(e);
                }
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime) Send("FixedUpdate");
            Send("Update");
            foreach (var co in coroutines.ToArray())
            {
                if (!co.owner) coroutines.Remove(co);
                if (!coroutines.Contains(co) || co.frame == frame || Time.time < co.until) continue;
                // Waits up to ten seconds for a pending WWW and holds up the whole frame, unlike
                // Unity, which goes on with frames and resumes the coroutine once the download is
                // done.
                co.www?.task.Wait(TimeSpan.FromSeconds(10));
                if (co.www == null || co.www.isDone) Step(co);
            }
            foreach (var i in invokes.ToArray())
                if (!i.owner) invokes.Remove(i);
                else if (Time.time >= i.at)
                {
                    invokes.Remove(i);
                    Call(i.owner, i.method);
                }
            Send("LateUpdate");
            Labels.Clear();
            // OnGUI runs once per frame here, unlike Unity, which calls it once per GUI event, so
            // several times a frame, for layout and repaint among others.
            Send("OnGUI");
            var due = doomed.Where(d => Time.time >= d.at).ToList();
            doomed.RemoveAll(due.Contains);
            foreach (var d in due) Kill(d.obj);
            if (pendingLevel != null) Load();
        }

        /// <summary>Clears every object, scene, prefab and static of the stand-ins, the others' too.</summary>
        public static void Reset()
        {
            foreach (var go in objects)
                foreach (var c in go.components) c.destroyed = go.destroyed = true;
            objects.Clear();
            scenes.Clear();
            coroutines.Clear();
            invokes.Clear();
            doomed.Clear();
            Labels.Clear();
            Errors.Clear();
            pendingLevel = null;
            building = false;
            frame = 0;
            fixedTime = 0;
            Time.time = Time.deltaTime = Time.timeSinceLevelLoad = 0;
            Time.timeScale = 1;
            Input.Reset();
            PlayerPrefs.Reset();
            Random.seed = 0;
            Application.loadedLevel = -1;
            Application.loadedLevelName = "";
            Offline = Verbose = QuitRequested = false;
            Language = SystemLanguage.English;
            Store.Reset();
            Facebook.Reset();
            ArcaletScore.Reset();
            ChartboostAdAgent.Reset();
            AdmobAd.Reset();
            Cashplay.Client.Reset();
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, builds the level, then wakes its objects.</summary>
        static void Load()
        {
            var level = pendingLevel;
            pendingLevel = null;
            var found = scenes.Where(s => level is int i ? s.Key == i : s.Value.name == (string)level).ToList();
            if (found.Count == 0)
            {
                Debug.LogWarning("Level " + level + " is not registered");
                return;
            }
            foreach (var go in objects.ToArray())
                if (go.transform.parent == null && !go.keep) Kill(go);
            Application.loadedLevel = found[0].Key;
            Application.loadedLevelName = found[0].Value.name;
            Time.timeSinceLevelLoad = 0;
            building = true;
            try { found[0].Value.build(); }
            finally { building = false; }
            foreach (var go in objects.ToArray()) Activate(go);
        }

        internal static IEnumerable<Component> Components() => objects.ToArray().SelectMany(o => o.components.ToArray());

        static bool Live(Component c) => !c.destroyed && c.Enabled && c.go.activeInHierarchy;

        static void Send(string message, params object[] args)
        {
            foreach (var c in Components())
                if (c.started && Live(c)) Call(c, message, args);
        }

        /// <summary>Cached by name, so a message is always sent with the same argument types.</summary>
        static MethodInfo Method(Type type, string name, Type[] args)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType) m = t.GetMethod(name, AnyInstance, null, args, null);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a method by name and argument types whatever its access (null if there is none).</summary>
        internal static object Call(Component c, string name, params object[] args)
        {
            var m = Method(c.GetType(), name, Array.ConvertAll(args, a => a.GetType()));
            if (m == null) return null;
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Fail(e.InnerException, c.name + "." + name);
                return null;
            }
        }

        static void Fail(Exception e, string where)
        {
            Errors.Add(e);
            Console.Error.WriteLine(where + ": " + (Verbose ? e.ToString() : e.GetType().Name + ": " + e.Message));
        }

        internal static void Step(Coroutine co)
        {
            co.frame = frame;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e)
            {
                Fail(e, co.owner.name + " coroutine");
                more = false;
            }
            if (!more)
            {
                coroutines.Remove(co);
                return;
            }
            co.www = co.routine.Current as WWW;
            // Only WaitForSeconds and WWW hold a coroutine longer; any other yielded value, a
            // Coroutine or WaitForEndOfFrame included, resumes it in the next frame, unlike Unity,
            // where yielding a started Coroutine waits until that coroutine ends.
            co.until = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : float.MinValue;
        }

        /// <summary>Awake and OnEnable for the components of an active scene object and its children, unless a level is being built.</summary>
        internal static void Activate(GameObject go)
        {
            if (building || go.prefab || go.destroyed || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
            {
                if (!c.awoken && !c.destroyed)
                {
                    c.awoken = true;
                    Call(c, "Awake");
                }
                if (c.awoken && !c.onEnabled && Live(c))
                {
                    c.onEnabled = true;
                    Call(c, "OnEnable");
                }
            }
            foreach (var t in go.transform.children.ToArray()) Activate(t.go);
        }

        /// <summary>OnDisable for the enabled components under a deactivated object; its coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray()) Disable(c);
            foreach (var t in go.transform.children.ToArray()) Deactivate(t.go);
            coroutines.RemoveAll(co => !co.owner.go.activeInHierarchy);
        }

        internal static void Disable(Component c)
        {
            if (!c.onEnabled) return;
            c.onEnabled = false;
            Call(c, "OnDisable");
        }

        static void Kill(Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                foreach (var t in go.transform.children.ToArray()) Kill(t.go);
                foreach (var c in go.components)
                {
                    // Destroyed components get OnDisable only and no OnDestroy is sent, unlike
                    // Unity, which sends OnDestroy to a destroyed script that had been awake.
                    Disable(c);
                    c.destroyed = true;
                }
                go.transform.SetParent(null);
                objects.Remove(go);
            }
            else if (o is Component c)
            {
                Disable(c);
                c.go.components.Remove(c);
            }
            o.destroyed = true;
        }

        internal static void MakePrefab(GameObject go)
        {
            go.prefab = true;
            objects.Remove(go);
            foreach (var t in go.transform.children) MakePrefab(t.go);
        }

        internal static Type FindType(string name)
        {
            if (!types.TryGetValue(name, out var t) && (t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null && typeof(Component).IsAssignableFrom(x))) != null)
                types[name] = t;
            return t;
        }

        // Serialization as Unity does it: public or [SerializeField] fields of serializable types.
        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(AnyInstance))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Serializable(f.FieldType)) yield return f;
        }

        /// <summary>
        /// Any struct counts here, and arrays and lists nest to any depth, unlike Unity, which
        /// needs [Serializable] on a custom struct and does not serialize a list or array whose
        /// elements are lists or arrays.
        /// </summary>
        static bool Serializable(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray && Serializable(t.GetElementType())
            || IsList(t) && Serializable(t.GetGenericArguments()[0]) || PlainSerializable(t);

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static bool PlainSerializable(Type t) => t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");

        /// <summary>Gives null serialized strings, lists, arrays and [Serializable] class fields an empty value, as Unity's serializer does.</summary>
        internal static void Fill(object o, int depth)
        {
            foreach (var f in Serialized(o.GetType()))
            {
                if (f.GetValue(o) != null) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(o, "");
                else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (IsList(t)) f.SetValue(o, Activator.CreateInstance(t));
                else if (PlainSerializable(t) && depth < 7)
                {
                    var v = Activator.CreateInstance(t, true);
                    Fill(v, depth + 1);
                    f.SetValue(o, v);
                }
            }
        }

        /// <summary>Clones original's GameObject and children into the scene, then runs Awake and OnEnable.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            var src = original is Component oc ? oc.go : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(src, map);
            copy.name = src.name + "(Clone)";
            copy.transform.localPosition = position ?? src.transform.position;
            copy.transform.rotation = rotation ?? src.transform.rotation;
            foreach (var kv in map)
                if (kv.Key is Component c && !(c is Transform))
                    foreach (var f in Serialized(c.GetType())) f.SetValue(kv.Value, Copy(f.GetValue(c), map, 0));
            Activate(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            map[src] = go;
            map[src.transform] = go.transform;
            go.m_active = src.activeSelf;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.rotation = src.transform.rotation;
            foreach (var c in src.components)
                if (!(c is Transform)) map[c] = go.AddRaw(c.GetType());
            foreach (var t in src.transform.children) CloneTree(t.go, map).transform.SetParent(go.transform);
            return go;
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth), i);
                return n;
            }
            if (v is IList l)
            {
                var n = (IList)Activator.CreateInstance(l.GetType());
                foreach (var x in l) n.Add(Copy(x, map, depth));
                return n;
            }
            if (depth == 7) return null;
            var p = Activator.CreateInstance(v.GetType(), true);
            foreach (var f in Serialized(v.GetType())) f.SetValue(p, Copy(f.GetValue(v), map, depth + 1));
            return p;
        }
    }
}
