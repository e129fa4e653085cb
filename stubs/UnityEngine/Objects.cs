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
        public int GetInstanceID() { return id; }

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
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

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
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) r.Add(go);
                foreach (Component c in go.components) if (type.IsInstanceOfType(c)) r.Add(c);
            }
            return r.ToArray();
        }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            if (go != null) return CloneGameObject(go, null, null);
            Component comp = original as Component;
            if (comp != null)
            {
                Dictionary<Object, Object> map;
                CloneGameObject(comp.gameObject, null, null, out map);
                return map[comp];
            }
            Object copy = (Object)original.MemberwiseClone();
            copy.id = ++nextId;
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            Component comp = original as Component;
            GameObject go = original as GameObject ?? (comp != null ? comp.gameObject : null);
            if (go == null) return Instantiate(original);
            Dictionary<Object, Object> map;
            GameObject clone = CloneGameObject(go, position, rotation, out map);
            return comp != null ? map[comp] : clone;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        static GameObject CloneGameObject(GameObject src, Vector3? pos, Quaternion? rot)
        {
            Dictionary<Object, Object> map;
            return CloneGameObject(src, pos, rot, out map);
        }

        // Copies the hierarchy under src with every component (a field-by-field copy, public
        // arrays copied too), then points references into the copied hierarchy at the copies, as
        // Unity does, and wakes the copies up.
        static GameObject CloneGameObject(GameObject src, Vector3? pos, Quaternion? rot, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>();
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
            go.activeSelfValue = src.activeSelfValue;
            go.tag = src.tag;
            go.layer = src.layer;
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
        internal bool activeSelfValue = true;
        internal bool dontDestroyOnLoad;
        internal bool isPrefab;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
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
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentValue)
                    if (!t.gameObject.activeSelfValue) return false;
                return true;
            }
        }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            List<MonoBehaviour> before = was ? ActiveBehaviours() : null;
            activeSelfValue = value;
            if (was && !activeInHierarchy)
                foreach (MonoBehaviour b in before) if (b.awoken) Engine.Call(b, "OnDisable");
            if (!was && activeInHierarchy)
                foreach (MonoBehaviour b in ActiveBehaviours())
                {
                    if (!b.awoken) Engine.Awaken(b);
                    else if (b.enabled) Engine.Call(b, "OnEnable");
                }
        }
        public void SetActiveRecursively(bool value) { SetActive(value); }

        List<MonoBehaviour> ActiveBehaviours()
        {
            List<MonoBehaviour> r = new List<MonoBehaviour>();
            foreach (Transform t in transform.AllInHierarchy())
                if (t.gameObject.activeInHierarchy || t.gameObject == this)
                    foreach (Component c in t.gameObject.components)
                        if (c is MonoBehaviour && ((MonoBehaviour)c).enabled) r.Add((MonoBehaviour)c);
            return r;
        }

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
        public Component AddComponent(string className) { return AddComponent(FindType(className)); }

        internal static Type FindType(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
                if (t != null) return t;
            }
            return null;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }
        public Component[] GetComponents(Type type)
        {
            List<Component> r = new List<Component>();
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) r.Add(c);
            return r.ToArray();
        }
        public Component GetComponentInChildren(Type type)
        {
            foreach (Transform t in transform.AllInHierarchy())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (name.IndexOf('/') >= 0 ? go.transform.Path().EndsWith(name.TrimStart('/')) && (!name.StartsWith("/") || go.transform.Path() == name.TrimStart('/')) : go.name == name)
                    return go;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag)
        {
            GameObject[] r = FindGameObjectsWithTag(tag);
            return r.Length > 0 ? r[0] : null;
        }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> r = new List<GameObject>();
            foreach (GameObject go in Engine.objects.ToArray()) if (!go.destroyed && go.activeInHierarchy && go.tag == tag) r.Add(go);
            return r.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null) continue;
                foreach (MethodInfo m in b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == methodName && m.GetParameters().Length == (value == null ? 0 : 1) || m.Name == methodName && m.GetParameters().Length == 1)
                    {
                        try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { value }); }
                        catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
                        break;
                    }
            }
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
        public string tag { get { return gameObjectValue == null ? "Untagged" : gameObjectValue.tag; } set { if (gameObjectValue != null) gameObjectValue.tag = value; } }

        public Component GetComponent(Type type) { return gameObjectValue == null ? null : gameObjectValue.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return gameObjectValue == null ? null : gameObjectValue.GetComponent<T>(); }
        public Component GetComponent(string type) { return gameObjectValue == null ? null : gameObjectValue.GetComponent(type); }
        public Component[] GetComponents(Type type) { return gameObjectValue == null ? new Component[0] : gameObjectValue.GetComponents(type); }
        public Component GetComponentInChildren(Type type) { return gameObjectValue == null ? null : gameObjectValue.GetComponentInChildren(type); }
        public T GetComponentInChildren<T>() where T : Component { return gameObjectValue == null ? null : gameObjectValue.GetComponentInChildren<T>(); }
        public void SendMessage(string methodName) { if (gameObjectValue != null) gameObjectValue.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { if (gameObjectValue != null) gameObjectValue.SendMessage(methodName, value); }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                MonoBehaviour b = this as MonoBehaviour;
                if (b != null && b.awoken && gameObject != null && gameObject.activeInHierarchy)
                    Engine.Call(b, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return enabledValue && !destroyed && gameObject != null && !gameObject.isPrefab && !gameObject.destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public bool useGUILayout = true;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            c.Step(true);
            if (!c.done) Engine.coroutines.Add(c);
            return c;
        }
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            return m == null ? null : StartCoroutine((IEnumerator)m.Invoke(this, null));
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines) if (c.owner == this) c.done = true;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

        public void Invoke(string methodName, float time) { StartCoroutine(InvokeLater(methodName, time)); }
        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName);
        }
        public void CancelInvoke() { }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component, IEnumerable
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
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }
        public Transform Find(string n)
        {
            foreach (Transform c in children) if (c.name == n) return c;
            return null;
        }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        internal IEnumerable<Transform> AllInHierarchy()
        {
            yield return this;
            foreach (Transform c in children.ToArray())
                foreach (Transform t in c.AllInHierarchy()) yield return t;
        }
        internal string Path() { return parentValue == null ? name : parentValue.Path() + "/" + name; }

        Vector3 ScaleAll() { return parentValue == null ? localScale : Vector3.Scale(parentValue.ScaleAll(), localScale); }
        public Vector3 lossyScale { get { return ScaleAll(); } }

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
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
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
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public void Translate(Vector3 v) { Translate(v, Space.Self); }
        public void Translate(Vector3 v, Space space) { position += space == Space.Self ? rotation * v : v; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }
        public void Rotate(Vector3 euler, Space space)
        {
            Quaternion q = Quaternion.Euler(euler);
            if (space == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
        }
        public void LookAt(Transform target) { if (target != null) LookAt(target.position); }
    }

    public class Renderer : Component
    {
        Material shared, inst;
        Material[] sharedMats, instMats;
        Renderer instOwner, instMatsOwner;   // copies made by Instantiate share until first use
        public bool enabled = true;
        /// <summary>This renderer's own copy of its material, made on first use as in Unity.</summary>
        public Material material
        {
            get
            {
                if (inst == null || instOwner != this)
                {
                    Material src = inst ?? shared;
                    inst = src == null ? new Material() : new Material(src) { name = src.name + " (Instance)" };
                    instOwner = this;
                }
                return inst;
            }
            set { inst = value; instOwner = this; }
        }
        public Material sharedMaterial { get { return inst ?? shared; } set { shared = value; inst = null; } }
        public Material[] materials
        {
            get
            {
                if (instMats == null || instMatsOwner != this)
                {
                    Material[] src = instMats ?? sharedMats ?? new Material[] { material };
                    instMats = new Material[src.Length];
                    for (int i = 0; i < src.Length; i++) instMats[i] = i == 0 && src.Length == 1 && src[0] == inst && instOwner == this ? inst : (src[i] == null ? null : new Material(src[i]));
                    instMatsOwner = this;
                }
                return instMats;
            }
            set { instMats = value; instMatsOwner = this; }
        }
        public Material[] sharedMaterials { get { return instMats ?? sharedMats ?? new Material[] { sharedMaterial }; } set { sharedMats = value; instMats = null; } }
    }
    public class MeshRenderer : Renderer { }

    public class Shader : Object
    {
        public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
        public Shader shader;
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { mainTexture = source.mainTexture; color = source.color; shader = source.shader; name = source.name; }
    }

    public class Texture : Object
    {
        internal int w = 64, h = 64;
        public virtual int width { get { return w; } set { w = value; } }
        public virtual int height { get { return h; } set { h = value; } }
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public TextureFormat format = TextureFormat.ARGB32;
        /// <summary>The image file bytes LoadImage was given (kept, not decoded).</summary>
        public byte[] imageBytes;

        public Texture2D(int width, int height) { w = width; h = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { w = width; h = height; this.format = format; }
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
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public bool Resize(int width, int height) { w = width; h = height; pixels = null; return true; }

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
        public string text { get { return new UTF8Encoding(false).GetString(data); } }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>Plays nothing: keeps its settings and the names of what it was told to play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public readonly List<string> Played = new List<string>();
        bool playing;
        float playStart;

        public bool isPlaying
        {
            get { return playing && (loop || (clip != null && Time.time - playStart < clip.length)); }
        }
        public void Play() { playing = true; playStart = Time.time; Played.Add(clip == null ? null : clip.name); }
        public void Play(ulong delay) { Play(); }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
        public void PlayOneShot(AudioClip c, float volumeScale) { Played.Add(c == null ? null : c.name); }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    /// <summary>Keeps the forces it is given (no physics simulation).</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public readonly List<Vector3> Forces = new List<Vector3>();
        public readonly List<Vector3> Torques = new List<Vector3>();

        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        public void AddForce(Vector3 f, ForceMode mode) { Forces.Add(f); if (mode == ForceMode.Impulse) velocity += f / mass; else if (mode == ForceMode.VelocityChange) velocity += f; }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        public void AddRelativeForce(Vector3 f) { AddRelativeForce(f, ForceMode.Force); }
        public void AddRelativeForce(Vector3 f, ForceMode mode) { AddForce(transform != null ? transform.rotation * f : f, mode); }
        public void AddTorque(Vector3 t) { AddTorque(t, ForceMode.Force); }
        public void AddTorque(Vector3 t, ForceMode mode) { Torques.Add(t); if (mode == ForceMode.Impulse) angularVelocity += t / mass; }
    }

    public class Collider : Component { public bool enabled = true; public bool isTrigger; }
    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { }

    public class GUIText : Behaviour
    {
        public string text = "";
        public Font font;
        public int fontSize;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float depth;
        public Color backgroundColor = Color.black;
        public int cullingMask = -1;

        /// <summary>The enabled camera tagged MainCamera (or named "Main Camera"); else the first camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in Engine.objects.ToArray())
                {
                    if (!go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c == null || !c.enabled) continue;
                    if (go.tag == "MainCamera" || go.name == "Main Camera") return c;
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
            if (orthographic)
            {
                Vector3 o = pos + r * new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, nearClipPlane);
                return new Ray(o, r * Vector3.forward);
            }
            float th = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            Vector3 dir = r * new Vector3(nx * th * aspect, ny * th, 1);
            return new Ray(pos + dir * nearClipPlane, dir);
        }
        public Vector3 WorldToScreenPoint(Vector3 wp)
        {
            Transform t = transform;
            Vector3 l = Quaternion.Inverse(t.rotation) * (wp - t.position);
            if (orthographic)
                return new Vector3((l.x / (orthographicSize * aspect) + 1) / 2 * Screen.width, (l.y / orthographicSize + 1) / 2 * Screen.height, l.z);
            float th = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            if (Math.Abs(l.z) < 1e-6f) return new Vector3(0, 0, l.z);
            return new Vector3((l.x / (l.z * th * aspect) + 1) / 2 * Screen.width, (l.y / (l.z * th) + 1) / 2 * Screen.height, l.z);
        }
        public void Render() { }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>No art ships with this port: a load gives a blank asset of the asked type named
        /// after its path (the same object for the same path and type). Without a type the kind is
        /// taken from the folder: sound* an AudioClip, *skin a GUISkin, else a Texture2D.</summary>
        public static Object Load(string path) { return Load(path, GuessType(path)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            if (type == null || type == typeof(Object) || type == typeof(Texture)) type = type == typeof(Texture) ? typeof(Texture2D) : GuessType(path);
            string key = type.FullName + ":" + path;
            Object o;
            lock (cache)
            {
                if (cache.TryGetValue(key, out o) && o) return o;
                if (type == typeof(GameObject)) { GameObject go = new GameObject(path, false); go.isPrefab = true; o = go; }
                else o = (Object)Activator.CreateInstance(type, true);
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
        public static void UnloadUnusedAssets() { }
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
        public static string deviceModel { get { return "PC"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    public struct NetworkPlayer
    {
        public string ipAddress { get { return "127.0.0.1"; } }
        public int port { get { return 0; } }
        public override string ToString() { return "0"; }
    }

    public static class Network
    {
        public static NetworkPlayer player { get { return new NetworkPlayer(); } }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    public sealed class ExecuteInEditMode : Attribute { }
}
