// Stand-in for Unity's engine (objects, components, assets, devices): written for this port
// from the calls the game scripts make. It is not Unity's engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public class Object
    {
        string objName = "";
        internal bool destroyed;
        static int nextId;
        internal int id = ++nextId;

        public virtual string name { get { return objName; } set { objName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.QueueDestroy(obj, t); }
        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> r = new List<Object>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (type.IsInstanceOfType(go)) r.Add(go);
                foreach (Component c in go.components) if (type.IsInstanceOfType(c)) r.Add(c);
            }
            return r.ToArray();
        }

        // The game instantiates GameObjects (prefabs) only.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            return CloneGameObject((GameObject)original, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            return (T)(Object)CloneGameObject((GameObject)(Object)original, null, null);
        }

        // Copies the hierarchy under src with every component (a field-by-field copy, public
        // arrays copied too), then points references into the copied hierarchy at the copies, as
        // Unity does, and wakes the copies up.
        static GameObject CloneGameObject(GameObject src, Vector3? pos, Quaternion? rot)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> copies = new List<Component>();
            GameObject root = CloneTree(src, null, map, copies);
            root.name = src.name + "(Clone)";
            if (pos.HasValue) root.transform.position = pos.Value;
            if (rot.HasValue) root.transform.rotation = rot.Value;
            foreach (Component c in copies) Remap(c, map);
            foreach (Component c in copies)
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null) Engine.Awaken(b);
            }
            return root;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> copies)
        {
            GameObject go = new GameObject(src.name, false);
            go.tag = src.tag;
            map[src] = go;
            foreach (Component c in src.components)
            {
                Component copy;
                if (c is Transform)
                {
                    Transform t = (Transform)c, ct = go.transform;
                    ct.localPosition = t.localPosition; ct.localRotation = t.localRotation; ct.localScale = t.localScale;
                    copy = ct;
                }
                else
                {
                    // MemberwiseClone copies every field, private and non-serialized ones
                    // included, whereas Unity's Instantiate copies serialized fields only and
                    // leaves the rest at their initial values.
                    copy = (Component)c.MemberwiseClone();
                    copy.id = ++nextId;
                    copy.gameObject = go;
                    copy.destroyed = false;
                    MonoBehaviour b = copy as MonoBehaviour;
                    if (b != null) { b.awoken = false; b.started = false; }
                    go.components.Add(copy);
                    copies.Add(copy);
                }
                map[c] = copy;
            }
            if (parent != null) { go.transform.parentValue = parent; parent.children.Add(go.transform); }
            Engine.Register(go);
            foreach (Transform child in src.transform.children.ToArray()) CloneTree(child.gameObject, go.transform, map, copies);
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    object v = f.GetValue(c);
                    Object o = v as Object;
                    Object mapped;
                    if (o != null && map.TryGetValue(o, out mapped)) { f.SetValue(c, mapped); continue; }
                    System.Array a = v as System.Array;
                    if (a != null && f.IsPublic && a.Rank == 1)
                    {
                        System.Array copy = (System.Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            Object e = copy.GetValue(i) as Object;
                            if (e != null && map.TryGetValue(e, out mapped)) copy.SetValue(mapped, i);
                        }
                        f.SetValue(c, copy);
                    }
                }
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        internal bool isPrefab;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            Transform t = new Transform();
            t.gameObject = this;
            components.Add(t);
            if (register) Engine.Register(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null) Engine.Added(b);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        /// <summary>
        /// Matches the exact name only, with no path through the hierarchy, unlike Unity's
        /// GameObject.Find, which accepts slash-separated paths.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects.ToArray())
                if (!go.destroyed && go.name == name) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectValue;
        public GameObject gameObject { get { return gameObjectValue; } internal set { gameObjectValue = value; } }
        public Transform transform { get { return gameObjectValue == null ? null : gameObjectValue.transform; } }
        public override string name
        {
            get { return gameObjectValue == null ? base.name : gameObjectValue.name; }
            set { if (gameObjectValue == null) base.name = value; else gameObjectValue.name = value; }
        }

        public Component GetComponent(Type type) { return gameObjectValue == null ? null : gameObjectValue.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return gameObjectValue == null ? null : gameObjectValue.GetComponent<T>(); }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// No enabled flag or active state is modelled, so a live component on a live non-prefab
        /// object counts as active and enabled, whereas Unity also checks the component's enabled
        /// flag and the object's activeInHierarchy.
        /// </summary>
        public bool isActiveAndEnabled { get { return !destroyed && gameObject != null && !gameObject.isPrefab && !gameObject.destroyed; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            c.Step(true);
            if (!c.done) Engine.coroutines.Add(c);
            return c;
        }
    }

    public class Transform : Component
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform() { }

        public Transform parent
        {
            get { return parentValue; }
            set
            {
                Vector3 p = position; Quaternion r = rotation;
                if (parentValue != null) parentValue.children.Remove(this);
                parentValue = value;
                if (value != null) value.children.Add(this);
                position = p; rotation = r;
            }
        }
        public Transform root { get { Transform t = this; while (t.parentValue != null) t = t.parentValue; return t; } }

        internal IEnumerable<Transform> AllInHierarchy()
        {
            yield return this;
            foreach (Transform c in children.ToArray())
                foreach (Transform t in c.AllInHierarchy()) yield return t;
        }

        internal Vector3 ScaleAll() { return parentValue == null ? localScale : Vector3.Scale(parentValue.ScaleAll(), localScale); }

        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
            set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
            set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(ScaleAll(), p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = ScaleAll();
            Vector3 l = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
        }

        public void Rotate(Vector3 euler) { localRotation = localRotation * Quaternion.Euler(euler); }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, Vector3.up);
        }
    }

    public class Renderer : Component
    {
        Material inst;
        Material[] instMats;
        Renderer instOwner, instMatsOwner;   // copies made by Instantiate share until first use
        /// <summary>This renderer's own copy of its material, made on first use as in Unity.</summary>
        public Material material
        {
            get
            {
                if (inst == null || instOwner != this)
                {
                    inst = inst == null ? new Material() : new Material(inst) { name = inst.name + " (Instance)" };
                    instOwner = this;
                }
                return inst;
            }
        }
        public Material[] materials
        {
            get
            {
                if (instMats == null || instMatsOwner != this)
                {
                    Material[] src = instMats ?? new Material[] { material };
                    instMats = new Material[src.Length];
                    for (int i = 0; i < src.Length; i++) instMats[i] = i == 0 && src.Length == 1 && src[0] == inst && instOwner == this ? inst : (src[i] == null ? null : new Material(src[i]));
                    instMatsOwner = this;
                }
                return instMats;
            }
            set { instMats = value; instMatsOwner = this; }
        }
    }
    public class MeshRenderer : Renderer { }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { mainTexture = source.mainTexture; color = source.color; name = source.name; }
    }

    public class Texture : Object
    {
        internal int w = 64, h = 64;
        public int width { get { return w; } }
        public int height { get { return h; } }
        public FilterMode filterMode = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        /// <summary>The image file bytes LoadImage was given (kept, not decoded).</summary>
        public byte[] imageBytes;

        public Texture2D(int width, int height) { w = width; h = height; }
        /// <summary>
        /// The format and mipmap arguments are ignored here; Unity uses them to choose how the
        /// texture is stored.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { w = width; h = height; }
        internal Texture2D() { }

        public void SetPixel(int x, int y, Color c)
        {
            if (x < 0 || y < 0 || x >= w || y >= h) return;
            if (pixels == null) pixels = new Color[w * h];
            pixels[y * w + x] = c;
        }
        public Color GetPixel(int x, int y)
        {
            if (pixels == null || w == 0 || h == 0) return Color.clear;
            x = Math.Min(Math.Max(x, 0), w - 1); y = Math.Min(Math.Max(y, 0), h - 1);
            return pixels[y * w + x];
        }
        /// <summary>
        /// Does nothing in this stub; Unity uploads the changed pixels to the graphics card.
        /// </summary>
        public void Apply() { }

        /// <summary>Keeps the bytes and takes the size from a PNG or JPEG header; anything else is
        /// refused (false), and the texture becomes the 8x8 "missing" image as in Unity.</summary>
        public bool LoadImage(byte[] data)
        {
            int iw, ih;
            if (data != null && ReadSize(data, out iw, out ih))
            {
                imageBytes = data; w = iw; h = ih; pixels = null;
                return true;
            }
            imageBytes = null; w = 8; h = 8; pixels = null;
            return false;
        }

        static bool ReadSize(byte[] d, out int iw, out int ih)
        {
            iw = ih = 0;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                iw = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                ih = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return iw > 0 && ih > 0;
            }
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF) { i++; continue; }
                    int marker = d[i + 1];
                    int len = (d[i + 2] << 8) | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        ih = (d[i + 5] << 8) | d[i + 6];
                        iw = (d[i + 7] << 8) | d[i + 8];
                        return iw > 0 && ih > 0;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }
    }

    public class Font : Object { }

    public class TextAsset : Object
    {
        internal byte[] data = new byte[0];
        public byte[] bytes { get { return data; } }
    }

    public class ScriptableObject : Object { }

    public class AudioClip : Object { }

    /// <summary>Plays nothing: keeps its settings and the names of what it was told to play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public readonly List<string> Played = new List<string>();

        public void Play() { Played.Add(clip == null ? null : clip.name); }
        public void Stop() { }
        public void PlayOneShot(AudioClip c) { Played.Add(c == null ? null : c.name); }
    }

    public class AudioListener : Behaviour { }

    /// <summary>Keeps the forces it is given (no physics simulation).</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public readonly List<Vector3> Forces = new List<Vector3>();
        public readonly List<Vector3> Torques = new List<Vector3>();

        /// <summary>
        /// Only ForceMode.Impulse changes velocity here, by force over mass; Force, Acceleration
        /// and VelocityChange are just recorded, whereas in Unity every mode changes the body's
        /// velocity.
        /// </summary>
        public void AddRelativeForce(Vector3 f, ForceMode mode)
        {
            Vector3 w = transform != null ? transform.rotation * f : f;
            Forces.Add(w);
            if (mode == ForceMode.Impulse) velocity += w / mass;
        }
        /// <summary>
        /// Impulse torque is divided by mass here; Unity divides by the body's inertia tensor
        /// instead.
        /// </summary>
        public void AddTorque(Vector3 t, ForceMode mode) { Torques.Add(t); if (mode == ForceMode.Impulse) angularVelocity += t / mass; }
    }

    public class Collider : Component { public bool isTrigger; }
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        /// <summary>The radius in the world: scaled by the transform's largest scale.</summary>
        internal float worldRadius
        {
            get { Vector3 s = transform.ScaleAll(); return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }
    }

    public class GUIText : Behaviour { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;

        /// <summary>The camera tagged MainCamera; else the first camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in Engine.objects.ToArray())
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c == null) continue;
                    if (go.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 p)
        {
            float nx = p.x / Screen.width * 2 - 1, ny = p.y / Screen.height * 2 - 1;
            Transform t = transform;
            Quaternion r = t == null ? Quaternion.identity : t.rotation;
            Vector3 pos = t == null ? Vector3.zero : t.position;
            float th = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            Vector3 dir = r * new Vector3(nx * th * aspect, ny * th, 1);
            return new Ray(pos + dir * nearClipPlane, dir);
        }
        /// <summary>
        /// Draws nothing in this stub; Unity renders the camera's view.
        /// </summary>
        public void Render() { }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>No art ships with this port: a load gives a blank asset of the asked type named
        /// after its path (the same object for the same path and type). Without a type the kind is
        /// taken from the folder: sound* an AudioClip, *skin a GUISkin, else a Texture2D.</summary>
        public static Object Load(string path) { return Load(path, GuessType(path)); }
        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            string key = type.FullName + ":" + path;
            Object o;
            lock (cache)
            {
                if (cache.TryGetValue(key, out o) && o) return o;
                o = (Object)Activator.CreateInstance(type, true);
                o.name = path;
                cache[key] = o;
            }
            return o;
        }
        static Type GuessType(string path)
        {
            string p = path.ToLowerInvariant();
            if (p.StartsWith("sound")) return typeof(AudioClip);
            if (p.EndsWith("skin")) return typeof(GUISkin);
            return typeof(Texture2D);
        }
    }

    public static class SystemInfo
    {
        static string id;
        /// <summary>A stable id for this machine and user (SHA-1 hex of host and user names).</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id == null)
                {
                    using (SHA1 sha = SHA1.Create())
                    {
                        byte[] h = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                        StringBuilder sb = new StringBuilder();
                        foreach (byte b in h) sb.Append(b.ToString("x2"));
                        id = sb.ToString();
                    }
                }
                return id;
            }
        }
    }

    public struct NetworkPlayer
    {
        /// <summary>
        /// A fixed loopback value whatever the machine, unlike Unity's legacy networking, which
        /// reports the machine's own address.
        /// </summary>
        public string ipAddress { get { return "127.0.0.1"; } }
    }

    public static class Network
    {
        public static NetworkPlayer player { get { return new NetworkPlayer(); } }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        /// <summary>
        /// Draws nothing here; Unity draws the sphere in the editor's scene view.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
