// A plain stand-in for the Unity engine (no renderer, physics or sound), written for this project:
// the UnityEngine types and members the game's scripts call, and the host API (Engine,
// Resources.Register) that builds the scene and drives it one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;

namespace UnityEngine
{
    // The host's side: frames, life cycle, coroutines, messages, the end-of-frame Destroy queue.
    public static class Engine
    {
        public static float step = 0.05f;
        public static bool quitRequested;

        internal static double now;
        internal static int frames;
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // One frame: time, pending Awakes, pending Starts, Updates, coroutines (the latest started
        // first, so a parent waiting on a nested one goes on in the frame it ends), Destroy queue.
        public static void Frame()
        {
            now += step;
            frames++;
            foreach (var g in Roots()) Wake(g);
            foreach (var c in Live())
                if (!c.started && Runs(c)) { c.started = true; Call(c, "Start"); }
            foreach (var c in Live())
                if (c.started && Runs(c)) Call(c, "Update");
            var running = routines.ToArray();
            for (int i = running.Length - 1; i >= 0; i--)
                if (!running[i].done && running[i].last != frames) Resume(running[i]);
            routines.RemoveAll(co => co.done);
            while (doomed.Count > 0)
            {
                var list = doomed.ToArray();
                doomed.Clear();
                foreach (var o in list) Kill(o);
            }
        }

        // Runs frames until that much game time has passed (at least one frame).
        public static void Run(float seconds)
        {
            double end = now + seconds - 1e-6;
            do Frame(); while (now < end);
        }

        // SendMessage-like delivery to every component of every active live scene object.
        public static void Broadcast(string message, object arg)
        {
            foreach (var g in scene.ToArray())
                if (Alive(g) && g.activeInHierarchy) Send(g, message, arg, true, false);
        }

        // Live scene root objects in creation order.
        public static List<GameObject> Roots()
        {
            var list = new List<GameObject>();
            foreach (var g in scene)
                if (g.transform.parent is null) list.Add(g);
            return list;
        }

        static List<Component> Live()
        {
            var list = new List<Component>();
            foreach (var g in scene) list.AddRange(g.comps);
            return list;
        }

        internal static bool Alive(GameObject g) { return !g.destroyed && !g.asset; }

        static bool Runs(Component c)
        {
            var b = c as Behaviour;
            return c.awoken && !c.destroyed && Alive(c.gameObject) && c.gameObject.activeInHierarchy
                && (b is null || b.enabled);
        }

        // Awake of every component not yet awake in this hierarchy, where active.
        internal static void Wake(GameObject g)
        {
            if (!Alive(g) || !g.activeInHierarchy) return;
            foreach (var c in g.comps.ToArray())
                if (!c.awoken && !c.destroyed && g.activeInHierarchy) { c.awoken = true; Call(c, "Awake"); }
            foreach (var t in g.transform.children.ToArray()) Wake(t.gameObject);
        }

        internal static void MakeAsset(GameObject g)
        {
            g.asset = true;
            scene.Remove(g);
            foreach (var t in g.transform.children) MakeAsset(t.gameObject);
        }

        // A life-cycle callback; a Start that returns IEnumerator runs as a coroutine, as in Unity.
        internal static void Call(Component c, string name)
        {
            var m = Method(c.GetType(), name, false);
            if (m == null) return;
            var routine = Invoke(c, m, null, false) as IEnumerator;
            if (routine != null && c is MonoBehaviour) StartRoutine((MonoBehaviour)c, routine);
        }

        // The method of that name, public or private, on the type or its bases; the one whose
        // parameter count (0 or 1) matches the call if there is one, else the other.
        internal static MethodInfo Method(Type type, string name, bool hasArg)
        {
            string key = type.AssemblyQualifiedName + "." + name + (hasArg ? "/1" : "/0");
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            MethodInfo other = null;
            for (var t = type; t != null && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(Declared))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == (hasArg ? 1 : 0)) { found = m; break; }
                    if (n < 2 && other == null) other = m;
                }
            return methods[key] = found ?? other;
        }

        static object Invoke(Component c, MethodInfo m, object arg, bool rethrow)
        {
            try
            {
                return m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
            }
            catch (Exception e)
            {
                var inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                if (rethrow) ExceptionDispatchInfo.Capture(inner).Throw();
                Report(c, m.Name, inner);
                return null;
            }
        }

        static void Report(object who, string method, Exception e)
        {
            Console.Error.WriteLine("[engine] " + who.GetType().Name + "." + method + ": " + e.Message);
        }

        // SendMessage: every component of the object that has the method (inactive objects too).
        internal static void Send(GameObject g, string name, object arg, bool hasArg, bool rethrow)
        {
            foreach (var c in g.comps.ToArray())
            {
                if (c.destroyed) continue;
                var m = Method(c.GetType(), name, hasArg);
                if (m != null) Invoke(c, m, arg, rethrow);
            }
        }

        // BroadcastMessage: the object and all its descendants, active ones only.
        internal static void Spread(GameObject g, string name, object arg, bool hasArg)
        {
            if (!g.activeInHierarchy) return;
            Send(g, name, arg, hasArg, true);
            foreach (var t in g.transform.children.ToArray()) Spread(t.gameObject, name, arg, hasArg);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            routines.Add(co);
            Step(co);
            return co;
        }

        static void Resume(Coroutine co)
        {
            var g = co.owner.gameObject;
            if (co.owner.destroyed || g is null || !Alive(g)) co.done = true;
            else if (g.activeInHierarchy && Ready(co)) Step(co);
        }

        // yield null/int/WWW/anything else: next frame; WaitForSeconds: until the time has come;
        // a Coroutine: until it has finished.
        static bool Ready(Coroutine co)
        {
            if (co.wait is WaitForSeconds) return now >= co.until - 1e-6;
            var nested = co.wait as Coroutine;
            return nested == null || nested.done;
        }

        static void Step(Coroutine co)
        {
            co.last = frames;
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                co.done = true;
                Report(co.owner, co.Name, e);
                return;
            }
            co.wait = co.routine.Current;
            var w = co.wait as WaitForSeconds;
            if (w != null) co.until = now + w.seconds;
        }

        internal static void Queue(Object o)
        {
            if (o is null || o.destroyed || o is Transform || doomed.Contains(o)) return;
            doomed.Add(o);
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            var c = o as Component;
            var g = o as GameObject;
            if (!(c is null))
            {
                End(c);
                if (!(c.gameObject is null)) c.gameObject.comps.Remove(c);
            }
            else if (!(g is null))
            {
                foreach (var t in g.transform.children.ToArray()) Kill(t.gameObject);
                foreach (var k in g.comps.ToArray()) End(k);
                g.transform.Detach();
                scene.Remove(g);
            }
            o.destroyed = true;
        }

        // OnDestroy only for components that were awake (Unity: objects that have been active).
        static void End(Component c)
        {
            if (c.destroyed) return;
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
        }

        // Instantiate, first pass: the hierarchy, its Transforms and fresh components.
        internal static GameObject Copy(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            var n = new GameObject(g.name);
            n.layer = g.layer;
            n.self = g.self;
            var from = g.transform;
            var to = n.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            if (!(parent is null)) { to.p = parent; parent.children.Add(to); }
            map[g] = n;
            map[from] = to;
            foreach (var c in g.comps)
            {
                if (c is Transform) continue;
                var k = (Component)Activator.CreateInstance(c.GetType(), true);
                k.go = n;
                n.comps.Add(k);
                if (c is Behaviour) ((Behaviour)k).enabled = ((Behaviour)c).enabled;
                map[c] = k;
            }
            foreach (var t in from.children) Copy(t.gameObject, to, map);
            return n;
        }

        // Instantiate, second pass: the component's own fields (the engine's base classes excluded).
        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(Declared)) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        // A reference into the copied hierarchy points at the copy, also inside arrays and List<T>
        // of engine objects (those are new containers); anything else is shared as it is.
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            var o = value as Object;
            Object copy;
            if (!(o is null)) return map.TryGetValue(o, out copy) ? copy : o;
            if (value == null) return null;
            var type = value.GetType();
            var array = value as Array;
            if (array != null && array.Rank == 1 && typeof(Object).IsAssignableFrom(type.GetElementType()))
            {
                var a = (Array)array.Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)
                && typeof(Object).IsAssignableFrom(type.GetGenericArguments()[0]))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var x in (IList)value) list.Add(Remap(x, map));
                return list;
            }
            return value;
        }
    }

    // ---- Object model ----

    public class Object
    {
        string objName = "";
        internal bool destroyed;

        // A component's name is its GameObject's, as in Unity.
        public string name
        {
            get { var c = this as Component; return c is null || c.go is null ? objName : c.go.name; }
            set { var c = this as Component; if (c is null || c.go is null) objName = value; else c.go.name = value; }
        }

        // A destroyed object equals null (Unity semantics).
        public static bool operator ==(Object x, Object y)
        {
            bool xn = x is null || x.destroyed;
            bool yn = y is null || y.destroyed;
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        // A deep copy of the GameObject's hierarchy (of a component: of its GameObject, returning
        // the copied component), live in the scene, awake if active.
        public static T Instantiate<T>(T original) where T : Object
        {
            var c = original as Component;
            var g = c is null ? original as GameObject : c.gameObject;
            if (g is null) throw new ArgumentException("Instantiate: not a GameObject or a Component");
            var map = new Dictionary<Object, Object>();
            var copy = Engine.Copy(g, null, map);
            foreach (var pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    Engine.CopyFields((Component)pair.Key, (Component)pair.Value, map);
            Engine.Wake(copy);
            return (T)map[original];
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) { Engine.Queue(obj); }

        public static Object FindObjectOfType(Type type)
        {
            var all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        // Live, active scene objects (prefabs registered as assets are not in the scene).
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (var g in Engine.scene)
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) list.Add(g);
                foreach (var c in g.comps)
                    if (type.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool self = true;
        internal bool asset;

        public GameObject() : this("New Game Object") { }

        // A live scene object, a root until parented, active.
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.go = this;
            comps.Add(transform);
            Engine.scene.Add(this);
        }

        public Transform transform { get; private set; }
        public int layer { get; set; }
        public bool activeSelf { get { return self; } }

        public bool activeInHierarchy
        {
            get { var p = transform.parent; return self && (p is null || p.gameObject.activeInHierarchy); }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            self = value;
            if (value) Engine.Wake(this);
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps)
                if (c is T) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in comps)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            foreach (var c in comps)
                if (type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }

        // Depth-first over this object and its children, active objects only.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            var found = GetComponent<T>();
            if (found != null) return found;
            foreach (var t in transform.children)
            {
                found = t.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        // Awake runs at once if the object is active in the scene, else at its activation.
        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            comps.Add(c);
            Engine.Wake(this);
            return c;
        }

        public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false, true); }
        public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true, true); }
        public void BroadcastMessage(string methodName) { Engine.Spread(this, methodName, null, false); }
        public void BroadcastMessage(string methodName, object arg) { Engine.Spread(this, methodName, arg, true); }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
        public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object arg) { go.BroadcastMessage(methodName, arg); }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the routine at once up to its first yield, then on from frame to frame.
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }

        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.Method(GetType(), methodName, false);
            if (m == null)
            {
                Console.Error.WriteLine("[engine] " + GetType().Name + ".StartCoroutine: no method " + methodName);
                return null;
            }
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal double until;
        internal int last;
        internal bool done;

        // The iterator method's name, from its compiler-made class name "<Name>d__N".
        internal string Name { get { var n = routine.GetType().Name; return n.StartsWith("<") ? n.Substring(1, n.IndexOf('>') - 1) : n; } }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // A real parent/child hierarchy. Setting parent keeps the local values as they are (Unity keeps
    // the world position instead); the scripts here only detach and re-attach, or set the local
    // position right after, so both give the same result for them.
    public class Transform : Component, IEnumerable
    {
        internal Transform p;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return p; }
            set
            {
                Detach();
                p = value;
                if (!(p is null)) p.children.Add(this);
                Engine.Wake(gameObject);
            }
        }

        internal void Detach()
        {
            if (!(p is null)) p.children.Remove(this);
            p = null;
        }

        public Vector3 position
        {
            get { return p is null ? localPosition : p.TransformPoint(localPosition); }
            set { localPosition = p is null ? value : p.InverseTransformPoint(value); }
        }

        // Local to world: scale, rotation, then translation, up the parent chain.
        public Vector3 TransformPoint(Vector3 position)
        {
            for (var t = this; !(t is null); t = t.p)
                position = t.localRotation * Vector3.Scale(t.localScale, position) + t.localPosition;
            return position;
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            if (!(p is null)) position = p.InverseTransformPoint(position);
            var v = Quaternion.Inverse(localRotation) * (position - localPosition);
            var s = localScale;
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        // A direct child by name (inactive ones too).
        public Transform Find(string name)
        {
            foreach (var t in children)
                if (t.name == name) return t;
            return null;
        }

        // The children, in order (a snapshot, so the loop may re-parent them).
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    // ---- Values ----

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 Scale(Vector2 a, Vector2 b) { return new Vector2(a.x * b.x, a.y * b.y); }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }

        // Both ways, as in Unity (which makes Vector3 +/- Vector2 ambiguous).
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = t < 0 ? 0 : t > 1 ? 1 : t;
            return a + (b - a) * t;
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        // Scales this vector in place.
        public void Scale(Vector3 scale)
        {
            x *= scale.x;
            y *= scale.y;
            z *= scale.z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        // The conjugate: the inverse of a unit quaternion.
        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        // Rotates the point: v + w t + u x t, with u the vector part and t = 2 u x v.
        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            var u = new Vector3(rotation.x, rotation.y, rotation.z);
            var t = 2f * Cross(u, point);
            return point + rotation.w * t + Cross(u, t);
        }

        static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static float Ceil(float f) { return (float)Math.Ceiling(f); }
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
    }

    // ---- Time, screen, platform ----

    // Game time: it advances by Engine.step each frame, so runs repeat and waits take no real time.
    public static class Time
    {
        public static float time { get { return (float)Engine.now; } }
        public static float deltaTime { get { return Engine.step; } }
        public static int frameCount { get { return Engine.frames; } }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 768; } }
        public static float dpi { get { return 160f; } }
    }

    // The values the scripts use (Unity's numbering), and Unknown.
    public enum SystemLanguage
    {
        Chinese = 6, Danish = 8, English = 10, Finnish = 13, French = 14, German = 15, Greek = 16,
        Hungarian = 18, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Norwegian = 26,
        Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, Spanish = 34, Swedish = 35,
        Thai = 36, Turkish = 37, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }

    public static class Application
    {
        // LANG's language codes, each followed by its SystemLanguage ("zh" is Simplified Chinese
        // except zh_TW and zh_HK); unset, C or POSIX give English, anything else Unknown.
        const string codes = "c English posix English da Danish de German el Greek en English es Spanish "
            + "fi Finnish fr French hu Hungarian id Indonesian it Italian ja Japanese ko Korean nb Norwegian "
            + "nn Norwegian no Norwegian pl Polish pt Portuguese ro Romanian ru Russian sv Swedish th Thai "
            + "tr Turkish zh ChineseSimplified zh_tw ChineseTraditional zh_hk ChineseTraditional";

        public static SystemLanguage systemLanguage
        {
            get
            {
                var lang = (Environment.GetEnvironmentVariable("LANG") ?? "").ToLowerInvariant().Split('.', '@')[0];
                if (lang == "") return SystemLanguage.English;
                var words = codes.Split(' ');
                int i = Array.IndexOf(words, lang);
                if (i < 0) i = Array.IndexOf(words, lang.Split('_', '-')[0]);
                return i < 0 ? SystemLanguage.Unknown : (SystemLanguage)Enum.Parse(typeof(SystemLanguage), words[i + 1]);
            }
        }

        public static void Quit() { Engine.quitRequested = true; }
    }

    // Seeded from WORDGAME_SEED (an int) when set, else from the clock.
    public static class Random
    {
        static System.Random rng;

        static System.Random Rng
        {
            get
            {
                int seed;
                if (rng == null)
                    rng = new System.Random(int.TryParse(Environment.GetEnvironmentVariable("WORDGAME_SEED"), out seed) ? seed : Environment.TickCount);
                return rng;
            }
        }

        public static float value { get { return (float)Rng.NextDouble(); } }

        // max excluded.
        public static int Range(int min, int max) { return max <= min ? min : Rng.Next(min, max); }

        public static float Range(float min, float max) { return min + (max - min) * value; }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "", "", "", "", "UI", "", "", "HUD", "InGame", "Popup" };

        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
        }
    }

    // One text file, "type<TAB>key<TAB>value" a line (key and value URI-escaped), at WORDGAME_PREFS
    // (default "wordgame.prefs"); read at first use, written on each Set*.
    public static class PlayerPrefs
    {
        static SortedDictionary<string, object> values;
        static string loadedFrom;

        static string FilePath { get { var p = Environment.GetEnvironmentVariable("WORDGAME_PREFS"); return string.IsNullOrEmpty(p) ? "wordgame.prefs" : p; } }

        // Read again if WORDGAME_PREFS names another file.
        static SortedDictionary<string, object> Values
        {
            get
            {
                var path = FilePath;
                if (values != null && path == loadedFrom) return values;
                values = new SortedDictionary<string, object>(StringComparer.Ordinal);
                loadedFrom = path;
                if (!File.Exists(path)) return values;
                foreach (var line in File.ReadAllLines(path))
                {
                    var f = line.Split('\t');
                    if (f.Length != 3) continue;
                    var v = Uri.UnescapeDataString(f[2]);
                    var inv = CultureInfo.InvariantCulture;
                    values[Uri.UnescapeDataString(f[1])] = f[0] == "int" ? int.Parse(v, inv) : f[0] == "float" ? float.Parse(v, inv) : (object)v;
                }
                return values;
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }

        public static void Save()
        {
            var text = new StringBuilder();
            foreach (var pair in Values)
                text.Append(pair.Value is int ? "int" : pair.Value is float ? "float" : "string")
                    .Append('\t').Append(Uri.EscapeDataString(pair.Key))
                    .Append('\t').Append(Uri.EscapeDataString(Convert.ToString(pair.Value, CultureInfo.InvariantCulture)))
                    .Append('\n');
            File.WriteAllText(FilePath, text.ToString());
        }
    }

    // ---- Assets ----

    // Prefabs the host registers, then files under Assets/Resources (relative to the current
    // directory), named without their extension.
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        // The prefab and its hierarchy leave the live scene: an asset, no life cycle, not found.
        public static void Register(string name, GameObject prefab)
        {
            prefabs[name] = prefab;
            prefab.transform.Detach();
            Engine.MakeAsset(prefab);
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            GameObject prefab;
            if (prefabs.TryGetValue(path, out prefab) && systemTypeInstance.IsInstanceOfType(prefab)) return prefab;
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            var dir = Path.Combine("Assets", "Resources", Path.GetDirectoryName(path) ?? "");
            var stem = Path.GetFileName(path);
            var file = Path.Combine(dir, stem);
            if (!Directory.Exists(dir)) return null;
            foreach (var ext in new[] { ".txt", ".bytes", ".json" })
                if (File.Exists(file + ext)) return new TextAsset(stem, File.ReadAllBytes(file + ext));
            var files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (var f in files)
                if (Path.GetFileNameWithoutExtension(f) == stem && !f.EndsWith(".meta")) return new TextAsset(stem, File.ReadAllBytes(f));
            return null;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }

        public byte[] bytes { get { return data; } }

        // UTF-8 (a byte order mark is skipped).
        public string text { get { return new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd(); } }
    }

    // A blank placeholder of a size.
    public class Texture : Object
    {
        public Texture(int width, int height) { this.width = width; this.height = height; }

        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    // ---- Components that only hold values ----

    // No sound: Play only marks it playing.
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public float spatialBlend { get; set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Camera : Behaviour
    {
        public float aspect { get; set; } = (float)Screen.width / Screen.height;
        public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
    }

    public class Collider : Component
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
    }

    // No network: it is done at once, with an error and empty text.
    public class WWW
    {
        public WWW(string url)
        {
        }

        public bool isDone { get { return true; } }
        public string error { get { return "no network"; } }
        public string text { get { return ""; } }
    }

    // ---- Attributes ----

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}

// Imported by two scripts, which use nothing from it.
namespace UnityEngine.UI
{
    internal class UIMarker
    {
    }
}
