// Stand-in for Unity's engine (frame loop, scenes, time, Application, Debug, WWW, coroutines):
// written for this port from the calls the game scripts make. It is not Unity's engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    /// <summary>One recorded GUI draw of the last Repaint pass, in screen pixels (y down).</summary>
    public class Draw
    {
        public string Kind;
        public Rect Rect;
        public string Text;
        public string Texture;
        public bool Password;
        public override string ToString()
        {
            string t = Text ?? "";
            if (Password) t = new string('*', t.Length);
            t = t.Replace("\r", "").Replace("\n", "\\n");
            string s = string.Format("{0} ({1},{2},{3},{4}) '{5}'", Kind, (int)Math.Round(Rect.x), (int)Math.Round(Rect.y),
                                     (int)Math.Round(Rect.width), (int)Math.Round(Rect.height), t);
            if (Texture != null) s += " tex=" + Texture;
            return s;
        }
    }

    /// <summary>The engine's own driver: scenes, frames and input for the player and the tests.</summary>
    public static class Engine
    {
        public static List<Draw> Draws = new List<Draw>();
        public static bool Quit;
        public static string LoadedLevelName;
        public static List<string> OpenedUrls = new List<string>();

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingLevel;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
        static List<MonoBehaviour> awakeQueue; // non-null while a scene is being built
        static readonly Queue<Action> steps = new Queue<Action>();
        static readonly List<Action> immediate = new List<Action>();
        internal static int frameCount;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        internal static bool HasScene(string name) { return name != null && scenes.ContainsKey(name); }

        public static void LoadLevel(string name)
        {
            Action build;
            if (name == null || !scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in objects.ToArray())
            {
                GameObject root = go.transform.root.gameObject;
                if (!root.dontDestroyOnLoad) DestroyNow(go);
            }
            LoadedLevelName = name;
            Time.levelLoadTime = Time.time;
            awakeQueue = new List<MonoBehaviour>();
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            List<MonoBehaviour> q = awakeQueue;
            awakeQueue = null;
            foreach (MonoBehaviour b in q) Awaken(b);
        }

        public static void Frame()
        {
            Time.BeginFrame();
            frameCount++;
            Input.BeginFrame();
            foreach (Action a in immediate) a();
            immediate.Clear();
            if (steps.Count > 0) steps.Dequeue()();
            FlushDestroys();

            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
            // Each frame calls only Start and Update on behaviours; no FixedUpdate or LateUpdate
            // is ever sent here, unlike Unity, which calls both every frame.
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.isActiveAndEnabled) Call(b, "Update");
            Triggers();
            foreach (Coroutine c in coroutines.ToArray()) c.Step(false);
            coroutines.RemoveAll(c => c.done);

            foreach (Event e in Input.guiEvents) GUI.RunPass(e);
            GUI.RunPass(new Event(EventType.Repaint));

            FlushDestroys();
            if (pendingLevel != null)
            {
                string l = pendingLevel;
                pendingLevel = null;
                LoadLevel(l);
            }
        }

        public static void Click(float x, float y)
        {
            steps.Enqueue(() => Input.MouseStep(true, x, y));
            steps.Enqueue(() => Input.MouseStep(false, x, y));
        }

        public static void Type(string text)
        {
            steps.Enqueue(() => Input.TypeStep(text));
        }

        public static void Key(string keyName)
        {
            KeyCode k = Input.ParseKey(keyName);
            steps.Enqueue(() => Input.KeyStep(k, true));
            steps.Enqueue(() => Input.KeyStep(k, false));
        }

        public static void Hold(string keyName)
        {
            KeyCode k = Input.ParseKey(keyName);
            immediate.Add(() => Input.KeyStep(k, true));
        }

        public static void Release(string keyName)
        {
            KeyCode k = Input.ParseKey(keyName);
            immediate.Add(() => Input.KeyStep(k, false));
        }

        /// <summary>Takes a GameObject out of the running scene so it serves only as a prefab for
        /// Object.Instantiate: no lifecycle calls, not found by GameObject.Find, kept across loads.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (Transform t in go.transform.AllInHierarchy()) { objects.Remove(t.gameObject); t.gameObject.isPrefab = true; }
            return go;
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            steps.Clear();
            immediate.Clear();
            pendingLevel = null;
            Draws = new List<Draw>();
            Quit = false;
            LoadedLevelName = null;
            OpenedUrls.Clear();
            Input.ResetAll();
            GUI.ResetAll();
        }

        // ---- internals used by the object model ----

        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components)
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && !b.destroyed) list.Add(b);
                }
            return list;
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        /// <summary>Awake at once, or after the scene's build when inside one (inspector values first).</summary>
        internal static void Added(MonoBehaviour b)
        {
            if (awakeQueue != null) awakeQueue.Add(b);
            else Awaken(b);
        }

        internal static void Awaken(MonoBehaviour b)
        {
            if (b.awoken || b.destroyed || b.gameObject == null || b.gameObject.isPrefab) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        static HashSet<long> touching = new HashSet<long>();

        /// <summary>The only physics: two sphere colliders (one a trigger at least) whose spheres,
        /// radius by the largest scale, start to overlap send OnTriggerEnter(other) to both objects'
        /// scripts, once until they part.</summary>
        static void Triggers()
        {
            List<SphereCollider> all = new List<SphereCollider>();
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components)
                    if (c is SphereCollider && !c.destroyed) all.Add((SphereCollider)c);
            HashSet<long> now = new HashSet<long>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    SphereCollider a = all[i], b = all[j];
                    // A pair needs no Rigidbody on either object to trigger here, unlike Unity,
                    // where at least one of the two must carry a Rigidbody before OnTriggerEnter
                    // is sent.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if ((a.transform.position - b.transform.position).magnitude >= a.worldRadius + b.worldRadius) continue;
                    long key = ((long)Math.Min(a.id, b.id) << 32) | (uint)Math.Max(a.id, b.id);
                    now.Add(key);
                    if (touching.Contains(key)) continue;
                    // Only OnTriggerEnter comes out of an overlap in this stub; OnTriggerStay and
                    // OnTriggerExit are never sent, unlike Unity, which sends both.
                    foreach (Component c in a.gameObject.components.ToArray()) if (c is MonoBehaviour) Call((MonoBehaviour)c, "OnTriggerEnter", b);
                    foreach (Component c in b.gameObject.components.ToArray()) if (c is MonoBehaviour) Call((MonoBehaviour)c, "OnTriggerEnter", a);
                }
            touching = now;
        }

        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        internal static MethodInfo FindMethod(System.Type t, string name, params System.Type[] args)
        {
            string key = t.FullName + "::" + name + args.Length;
            MethodInfo m;
            lock (methodCache)
            {
                if (methodCache.TryGetValue(key, out m)) return m;
                for (System.Type tt = t; tt != null && tt != typeof(MonoBehaviour); tt = tt.BaseType)
                {
                    m = tt.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                    if (m != null) break;
                }
                methodCache[key] = m;
            }
            return m;
        }

        /// <summary>Calls a message method by name (private too), as Unity does; an exception is
        /// logged and the frame goes on. A method returning IEnumerator runs as a coroutine.</summary>
        internal static void Call(MonoBehaviour b, string name, params Collider[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), name, args.Length == 0 ? System.Type.EmptyTypes : new[] { typeof(Collider) });
            if (m == null) return;
            try
            {
                object r = m.Invoke(b, args.Length == 0 ? null : args);
                IEnumerator e = r as IEnumerator;
                if (e != null) b.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void QueueDestroy(Object o, float t)
        {
            destroyQueue.Add(new KeyValuePair<float, Object>(Time.time + t, o));
        }

        static void FlushDestroys()
        {
            for (int i = 0; i < destroyQueue.Count; i++)
            {
                if (destroyQueue[i].Key <= Time.time)
                {
                    Object o = destroyQueue[i].Value;
                    destroyQueue.RemoveAt(i--);
                    DestroyNow(o);
                }
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            GameObject go = o as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && b.awoken) { Call(b, "OnDisable"); Call(b, "OnDestroy"); }
                    c.destroyed = true;
                }
                go.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                objects.Remove(go);
                coroutines.RemoveAll(c => c.owner != null && c.owner.gameObject == go);
                return;
            }
            Component comp = o as Component;
            if (comp != null)
            {
                if (comp is Transform) { DestroyNow(comp.gameObject); return; }
                MonoBehaviour b = comp as MonoBehaviour;
                if (b != null && b.awoken) { Call(b, "OnDisable"); Call(b, "OnDestroy"); }
                comp.destroyed = true;
                if (comp.gameObject != null) comp.gameObject.components.Remove(comp);
                coroutines.RemoveAll(c => c.owner == b);
                return;
            }
            o.destroyed = true;
        }
    }

    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double lastFrame = -1;
        internal static float levelLoadTime;
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }

        internal static void BeginFrame()
        {
            double now = clock.Elapsed.TotalSeconds;
            // deltaTime has no upper bound here, unlike Unity, which caps it at
            // Time.maximumDeltaTime, so a long pause between Frame calls becomes one large step of
            // time.
            deltaTime = lastFrame < 0 ? 0.02f : (float)(now - lastFrame);
            lastFrame = now;
            time += deltaTime;
        }
    }

    public static class Application
    {
        public static bool runInBackground;

        public static void LoadLevel(string name)
        {
            if (!Engine.HasScene(name))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Engine.pendingLevel = name;
        }
        public static bool CanStreamedLevelBeLoaded(string name) { return Engine.HasScene(name); }
        /// <summary>
        /// Quit only sets Engine.Quit and logs, unlike a Unity player, which shuts the application
        /// down.
        /// </summary>
        public static void Quit() { Engine.Quit = true; Debug.Log("Application.Quit"); }
        /// <summary>
        /// OpenURL only records and logs the address; no browser or handler is opened, unlike
        /// Unity.
        /// </summary>
        public static void OpenURL(string url)
        {
            lock (Engine.OpenedUrls) Engine.OpenedUrls.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }
    }

    public static class Debug
    {
        static readonly object gate = new object();
        static TextWriter writer;

        static void Write(string kind, object message)
        {
            lock (gate)
            {
                if (writer == null)
                {
                    string path = Environment.GetEnvironmentVariable("UNITY_LOG");
                    if (!string.IsNullOrEmpty(path))
                    {
                        try { writer = new StreamWriter(path, true, new UTF8Encoding(false)) { AutoFlush = true }; }
                        catch (Exception) { writer = null; }
                    }
                    if (writer == null) writer = Console.Error;
                }
                string text = message == null ? "Null" : message.ToString();
                writer.WriteLine(kind == null ? text : kind + ": " + text);
                writer.Flush();
            }
        }

        public static void Log(object message) { Write(null, message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }
        public static void LogException(Exception e) { Write("Exception", e); }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running coroutine: a stack of IEnumerators and what the top one waits for.</summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitFor;
        float waitUntil;
        int lastFrame = -1;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator e) { this.owner = owner; stack.Push(e); }

        internal void Step(bool first)
        {
            if (done) return;
            if (!first)
            {
                if (lastFrame == Engine.frameCount) return;
                if (!ReferenceEquals(owner, null) && owner.destroyed) { done = true; return; }
            }
            if (waitFor is WWW && !((WWW)waitFor).isDone) return;
            if (waitFor is Coroutine && !((Coroutine)waitFor).done) return;
            if (waitFor is WaitForSeconds && Time.time < waitUntil) return;
            waitFor = null;
            lastFrame = Engine.frameCount;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!more) { stack.Pop(); continue; }
                object cur = top.Current;
                if (cur is IEnumerator) { stack.Push((IEnumerator)cur); continue; }
                if (cur is Coroutine) { if (((Coroutine)cur).done) continue; waitFor = cur; return; }
                if (cur is WWW) { if (((WWW)cur).isDone) { waitFor = null; } else waitFor = cur; return; }
                if (cur is WaitForSeconds) { waitFor = cur; waitUntil = Time.time + ((WaitForSeconds)cur).seconds; return; }
                return; // null or anything else: resume next frame
            }
            done = true;
        }
    }

    /// <summary>An HTTP GET done on a worker thread with System.Net; the standard http_proxy
    /// environment setting is honoured by Mono's default proxy.</summary>
    public class WWW
    {
        volatile bool finished;
        byte[] data;
        string err;
        Texture2D tex;
        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            Thread t = new Thread(Fetch);
            t.IsBackground = true;
            t.Start();
        }

        void Fetch()
        {
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Timeout = 30000;
                using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                {
                    ReadResponse(resp);
                }
            }
            catch (WebException e)
            {
                HttpWebResponse resp = e.Response as HttpWebResponse;
                if (resp != null)
                {
                    try { ReadResponse(resp); } catch (Exception) { }
                    err = (int)resp.StatusCode + " " + resp.StatusDescription;
                    resp.Close();
                }
                else err = e.Message;
            }
            catch (Exception e) { err = e.Message; }
            if (data == null) data = new byte[0];
            finished = true;
        }

        void ReadResponse(HttpWebResponse resp)
        {
            using (Stream s = resp.GetResponseStream())
            using (MemoryStream ms = new MemoryStream())
            {
                s.CopyTo(ms);
                data = ms.ToArray();
            }
        }

        public bool isDone { get { return finished; } }
        /// <summary>
        /// progress jumps straight from 0 to 1 when the download ends, unlike Unity, which reports
        /// the fraction received so far.
        /// </summary>
        public float progress { get { return finished ? 1f : 0f; } }
        public string error { get { return finished ? err : null; } }
        public byte[] bytes { get { return finished ? data : null; } }
        // Decoded as UTF-8 without dropping a byte order mark (callers strip it themselves).
        public string text { get { return finished ? new UTF8Encoding(false).GetString(data) : null; } }
        public Texture2D texture
        {
            get
            {
                if (!finished) return null;
                if (tex == null) { tex = new Texture2D(2, 2); tex.name = url; tex.LoadImage(data); }
                return tex;
            }
        }
        /// <summary>
        /// assetBundle always gives null in this stub, unlike Unity, which loads a bundle from the
        /// downloaded data.
        /// </summary>
        public AssetBundle assetBundle { get { return null; } }
    }

    public class AssetBundle : Object { }
}
