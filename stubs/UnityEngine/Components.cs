// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour and the built-in components.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started, onEnabled;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public Renderer renderer => go.renderer;
        public Collider collider => go.collider;
        public AudioSource audio => go.audio;
        public T GetComponent<T>() where T : Component => go.GetComponent<T>();
        internal virtual bool Enabled => true;
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_enabled = true;
        internal override bool Enabled => m_enabled;

        /// <summary>Switching it sends OnEnable/OnDisable to an awake component on an active object, as Unity does.</summary>
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (value) Engine.Activate(go);
                else Engine.Disable(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, at = Time.time + time });
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        public bool IsInvoking() => Engine.invokes.Exists(i => ReferenceEquals(i.owner, this));

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because " + name + " is inactive");
                return null;
            }
            var co = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(co);
            Engine.Step(co);
            return co;
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName));
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float until;
        internal WWW www;
        internal int frame;
    }

    public class Transform : Component
    {
        Vector3 local, scale = new Vector3(1, 1, 1);
        Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();

        internal static Vector3 Map(Vector3 a, Vector3 b, Func<float, float, float> f) => new Vector3(f(a.x, b.x), f(a.y, b.y), f(a.z, b.z));
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        internal Vector3 lossyScale => m_parent == null ? scale : Map(m_parent.lossyScale, scale, (a, b) => a * b);

        public Vector3 position
        {
            // World position here is the parent's position plus the local offset times the
            // parent's scale, with no parent rotation in it, unlike Unity, where the parent's
            // rotation turns the offset too.
            get { return m_parent == null ? local : m_parent.position + Map(local, m_parent.lossyScale, (a, b) => a * b); }
            set { local = m_parent == null ? value : Map(Map(value, m_parent.position, (a, b) => a - b), m_parent.lossyScale, Div); }
        }

        public Vector3 localPosition { get { return local; } set { local = value; } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }
        public Quaternion rotation { get; internal set; } = Quaternion.identity;

        /// <summary>Setting it keeps the world position and scale; a child of a prefab object becomes part of the prefab.</summary>
        public Transform parent
        {
            get { return m_parent; }
            set
            {
                Vector3 p = position, s = lossyScale;
                SetParent(value);
                scale = value == null ? s : Map(s, value.lossyScale, Div);
                position = p;
                if (value != null && value.go.prefab) Engine.MakePrefab(go);
            }
        }

        internal void SetParent(Transform value)
        {
            m_parent?.children.Remove(this);
            m_parent = value;
            value?.children.Add(this);
        }

        /// <summary>
        /// The offset is added along world axes here, unlike Unity, whose Translate moves along the
        /// object's own axes by default.
        /// </summary>
        public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);
    }

    public class Renderer : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
        [SerializeField] Material m_material;

        /// <summary>This renderer's own copy of its material, made on first read as Unity's instance material.</summary>
        public Material material
        {
            get
            {
                if (m_material == null || m_material.owner != this)
                {
                    m_material = m_material == null ? new Material() : new Material(m_material) { name = m_material.name + " (Instance)" };
                    m_material.owner = this;
                }
                return m_material;
            }
            set { m_material = value; }
        }
    }

    public class Collider : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public Vector3 size { get; set; } = new Vector3(1, 1, 1);
    }

    public class AudioSource : Behaviour
    {
        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only sets isPlaying and nothing sounds; isPlaying stays true after a clip ends,
        /// unlike Unity, where it turns false once a non-looping clip finishes.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Behaviour
    {
        /// <summary>Maps the screen 1:1 onto world x/y around the camera, looking along +z.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            var c = transform.position;
            return new Ray(new Vector3(position.x - Screen.width / 2f + c.x, position.y - Screen.height / 2f + c.y, c.z), new Vector3(0, 0, 1));
        }
    }

    public class GUITexture : Behaviour
    {
        [field: SerializeField] public Rect pixelInset { get; set; }
        [field: SerializeField] public Color color { get; set; }
    }

    public class ParticleSystem : Component
    {
        [field: SerializeField] public bool enableEmission { get; set; } = true;
    }

    public class ParticleEmitter : Component
    {
        public int particleCount { get; private set; }
        public void Emit() => particleCount++;
    }
}
