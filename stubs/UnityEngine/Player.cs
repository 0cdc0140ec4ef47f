// Stand-in for the Unity engine: the player loop (scenes, frames, lifecycle calls, Invoke, coroutines, Destroy) and Time; Player is the host's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        public const float FrameStep = 0.05f;
        public static string ActiveScene { get; private set; }
        // Exceptions thrown by scripts: logged and kept here; the loop goes on, as in Unity.
        public static readonly List<Exception> Errors = new List<Exception>();

        class Invocation { public MonoBehaviour owner; public string method; public double due; public long seq; }
        class Routine { public MonoBehaviour owner; public IEnumerator it; public object wait; public double until; public long stepFrame; public bool done; }

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static List<Action> posted = new List<Action>();
        static AsyncOperation pendingLoad;
        static long serial, frame, invokeSeq;
        static bool inFrame;
        internal static bool building;
        const double Eps = 1e-6;

        // Game time: the start of the current frame (or of the next one, between frames).
        internal static double Now => frame * (double)FrameStep;
        internal static long FrameCount => inFrame ? frame : -1 - frame;  // distinct inside and between frames

        // ---- host API ----

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void Start(string firstScene) => LoadScene(firstScene);

        // Live scene objects, active or not (no prefabs).
        public static IEnumerable<GameObject> Objects => SceneObjects();

        // A GameObject of no scene: its components get no lifecycle calls and Find does not see it; Instantiate of it makes a scene object.
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.prefab = true;
            return go;
        }

        // Destroys the current scene's objects (OnDisable, OnDestroy), then builds the scene: no Awake/OnEnable while build runs;
        // after it, null serialized fields get placeholders ("" for strings, empty lists), then Awake+OnEnable in creation order.
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out var build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: the host registered no scene of that name."); return; }
            foreach (var go in SceneObjects()) if (go.transform.parentRaw is null) DestroyNow(go);
            objects.RemoveAll(o => o.destroyed);
            ActiveScene = name;
            long mark = serial;
            building = true;
            try { build(); } finally { building = false; }
            var made = objects.Where(o => o.serial > mark && !o.destroyed).ToList();
            foreach (var go in made)
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour b && b.GetType().Assembly != typeof(Object).Assembly) FillReferences(b);
            foreach (var go in made)
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToArray()) Wake(c);
        }

        // One frame: Kongregate answers, pending Starts, Updates, due Invokes, coroutines; at its end Destroys and a scene activation.
        public static void Frame()
        {
            inFrame = true;
            var answers = posted;
            posted = new List<Action>();
            foreach (var a in answers) Guard(a);

            var live = Behaviours();
            foreach (var b in live) if (!b.started && b.awoken && Runs(b)) { b.started = true; Send(b, "Start"); }
            foreach (var b in live) if (b.started && Runs(b)) Send(b, "Update");

            var due = invokes.Where(i => i.due <= Now + Eps).OrderBy(i => i.due).ThenBy(i => i.seq).ToList();
            invokes.RemoveAll(i => due.Contains(i));
            foreach (var i in due) if (!i.owner.destroyed) Send(i.owner, i.method);

            foreach (var r in routines.ToArray())
            {
                if (r.done) continue;
                if (r.owner.destroyed || !r.owner.go.activeInHierarchy) { r.done = true; continue; }
                if (r.stepFrame >= frame) continue;
                if (r.wait is WaitForSeconds && Now < r.until - Eps) continue;
                if (r.wait is AsyncOperation op && !op.isDone) continue;
                Step(r);
            }
            routines.RemoveAll(r => r.done);

            var gone = destroys.Where(d => d.due <= Now + Eps).Select(d => d.obj).ToList();
            destroys.RemoveAll(d => d.due <= Now + Eps);
            foreach (var o in gone) DestroyNow(o);
            objects.RemoveAll(o => o.destroyed);

            if (pendingLoad != null)
            {
                var op = pendingLoad;
                if (op.allowSceneActivation)
                {
                    pendingLoad = null;
                    LoadScene(op.scene);
                    op.progress = 1f;
                    op.isDone = true;
                }
                else op.progress = 0.9f;
            }
            inFrame = false;
            frame++;
        }

        public static void Run(float seconds)
        {
            double end = Now + seconds - Eps;
            while (Now < end) Frame();
        }

        // OnApplicationQuit on every behaviour of the scene (active or not), then PlayerPrefs are written, as Unity does on quit.
        public static void Quit()
        {
            foreach (var b in Behaviours()) Send(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        // For tests: forgets every object (no callbacks), invokes, coroutines, queues, time and the PlayerPrefs cache; scenes stay registered.
        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear(); invokes.Clear(); routines.Clear(); destroys.Clear(); posted.Clear(); Errors.Clear();
            pendingLoad = null;
            frame = 0;
            inFrame = building = false;
            ActiveScene = null;
            PlayerPrefs.Reset();
            Kongregate.Page.calls.Clear();
        }

        // ---- engine internals ----

        internal static long Register(GameObject go) { objects.Add(go); return ++serial; }

        internal static List<GameObject> SceneObjects() => objects.Where(o => !o.destroyed && o.InScene).ToList();

        // First live scene component of type T (active objects only unless includeInactive); no allocation, for lookups done every frame.
        internal static T FindComponent<T>(bool includeInactive, Func<T, bool> accept = null) where T : class
        {
            for (int i = 0; i < objects.Count; i++)
            {
                var go = objects[i];
                if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                foreach (var c in go.components)
                    if (c is T found && (accept == null || accept(found)) && go.InScene) return found;
            }
            return null;
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in SceneObjects())
                foreach (var c in go.components) if (c is MonoBehaviour b) list.Add(b);
            return list;
        }

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabledField && b.go.activeInHierarchy && b.go.InScene;

        internal static void Post(Action answer) => posted.Add(answer);

        // Awake (once) and OnEnable for a component that is live on an active object.
        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour b) || b.destroyed || building || !b.go.activeInHierarchy || !b.go.InScene) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabledField && !b.onEnabled && !b.destroyed && b.go.activeInHierarchy) { b.onEnabled = true; Send(b, "OnEnable"); }
        }

        static void Sleep(MonoBehaviour b)
        {
            if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
        }

        // After activeSelf or the parent of go changed: wakes what became active, disables what became inactive (and stops its coroutines).
        internal static void Refresh(GameObject go)
        {
            if (building || go.destroyed || !go.InScene) return;
            RefreshTree(go);
        }

        static void RefreshTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                if (go.activeInHierarchy) Wake(b);
                else
                {
                    Sleep(b);
                    foreach (var r in routines) if (ReferenceEquals(r.owner, b)) r.done = true;
                }
            }
            foreach (var t in go.transform.children.ToArray()) RefreshTree(t.go);
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour b) || !b.awoken || building || b.destroyed || !b.go.activeInHierarchy || !b.go.InScene) return;
            if (b.enabledField) Wake(b); else Sleep(b);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            destroys.Add((obj, Now + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                var tree = new List<GameObject>();
                Collect(go, tree);
                foreach (var g in tree) foreach (var c in g.components.ToArray()) if (c is MonoBehaviour b && !b.destroyed) Sleep(b);
                foreach (var g in tree) foreach (var c in g.components.ToArray()) if (c is MonoBehaviour b && b.awoken && !b.destroyed) Send(b, "OnDestroy");
                go.transform.Attach(null);
                foreach (var g in tree)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) c.destroyed = true;
                }
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour b) { Sleep(b); if (b.awoken) Send(b, "OnDestroy"); }
                comp.go.components.RemoveAll(c => ReferenceEquals(c, comp));
                comp.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (var t in go.transform.children) Collect(t.go, tree);
        }

        // Serialized fields that are null get what Unity's scene holds: a blank inactive placeholder for engine objects, "" for strings, empty lists.
        static void FillReferences(MonoBehaviour b)
        {
            foreach (var f in Serialization.Fields(b.GetType()))
            {
                if (f.GetValue(b) != null) continue;
                var t = f.FieldType;
                object v = null;
                if (t == typeof(string)) v = "";
                else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                else if (typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly && !t.IsAbstract
                         && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour))
                    v = Placeholder(t, f.Name, b.go);
                if (v != null) f.SetValue(b, v);
            }
        }

        static Object Placeholder(Type t, string name, GameObject owner)
        {
            if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))
            {
                var asset = (Object)Activator.CreateInstance(t, true);
                asset.name = name;
                return asset;
            }
            var go = new GameObject(name);
            go.self = false;
            if (!owner.InScene) go.transform.Attach(owner.transform);  // part of the prefab, so its copies get their own
            if (t == typeof(GameObject)) return go;
            return go.AddComponent(t);
        }

        // ---- calls by name ----

        // A method of the type or its bases, of any visibility, by name and parameter count; the host's clicks call handlers through it too.
        public static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == args);
            return methods[(type, name, args)] = found;
        }

        // Calls a parameterless method by name (lifecycle, Invoke), if the behaviour has one.
        internal static void Send(MonoBehaviour b, string method)
        {
            b.calls ??= new Dictionary<string, Action>();
            if (!b.calls.TryGetValue(method, out var call)) b.calls[method] = call = Bind(b, method);
            if (call != null) Guard(call);
        }

        static Action Bind(MonoBehaviour b, string method)
        {
            var m = FindMethod(b.GetType(), method, 0);
            if (m == null) return null;
            if (m.ReturnType == typeof(IEnumerator)) return () => b.StartCoroutine((IEnumerator)m.Invoke(b, null));
            if (m.ReturnType != typeof(void)) return () => m.Invoke(b, null);
            return (Action)m.CreateDelegate(typeof(Action), b);
        }

        internal static bool Message(MonoBehaviour b, string method, object value)
        {
            var m = FindMethod(b.GetType(), method, 1);
            if (m != null) { Guard(() => m.Invoke(b, new[] { value })); return true; }
            m = FindMethod(b.GetType(), method, 0);
            if (m != null) { Guard(() => m.Invoke(b, null)); return true; }
            return false;
        }

        // Runs a script's call: an exception is logged and kept in Errors, and the player goes on (the host's clicks run through it too).
        public static void Guard(Action call)
        {
            try { call(); }
            catch (Exception e)
            {
                var ex = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
                Errors.Add(ex);
                Debug.LogError(ex.ToString());
            }
        }

        internal static void Invoke(MonoBehaviour b, string method, float time)
        {
            if (FindMethod(b.GetType(), method, 0) == null) { Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + method + " couldn't be called."); return; }
            invokes.Add(new Invocation { owner = b, method = method, due = Now + time, seq = invokeSeq++ });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (b.destroyed || !b.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
                return null;
            }
            var r = new Routine { owner = b, it = routine };
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            r.stepFrame = inFrame ? frame : frame - 1;
            bool more = false;
            Guard(() => more = r.it.MoveNext());
            if (!more) { r.done = true; return; }
            r.wait = r.it.Current;
            if (r.wait is WaitForSeconds w) r.until = Now + w.seconds;
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: the host registered no scene of that name."); return null; }
            return pendingLoad = new AsyncOperation { scene = name };
        }
    }

    public static class Time
    {
        public static float deltaTime => Player.FrameStep;
    }
}
