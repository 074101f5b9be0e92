// Stand-in for the Unity engine (UnityEngine): the player loop that Unity runs. It keeps the
// objects of the loaded scene, calls the scripts' life-cycle methods (Awake, OnEnable, Start,
// FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy) by name as Unity does, runs Invoke and
// coroutines on scaled game time, copies hierarchies for Instantiate and loads scenes by index
// through the builders that the host (the example program) registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Implemented by engine components that advance by themselves each frame.</summary>
    internal interface ITicking { void Tick(float dt); }

    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<float, Object>> toDestroy = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int building, pendingScene = -1;
        static float fixedAccumulator;

        /// <summary>Seconds of game time a frame takes at time scale 1.</summary>
        public static float frameTime = 0.02f;
        public static bool quit;

        class InvokeEntry { public MonoBehaviour target; public string method; public float due, repeat; }

        /// <summary>The host registers one builder for each scene index.</summary>
        public static void RegisterScene(int index, Action build) { builders[index] = build; }

        /// <summary>
        /// Runs the code as Unity loads a scene: objects made inside are woken only once it has
        /// returned, with all their fields set. Objects made inside a build are also inert.
        /// </summary>
        public static void Build(Action build)
        {
            int first = objects.Count;
            building++;
            try { build(); } finally { building--; }
            if (building > 0) return;
            foreach (GameObject g in objects.Skip(first).ToList())
                if (g.transform.parent == null && g.activeInHierarchy) Activate(g);
        }

        /// <summary>Marks a built object as a prefab asset: it stays out of the scene.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.isAsset = true;
            go.dontDestroy = true;
            foreach (Transform t in go.transform.Tree()) objects.Remove(t.gameObject);
            return go;
        }

        public static void LoadScene(int index)
        {
            foreach (GameObject g in objects.Where(o => o.transform.parent == null && !o.dontDestroy).ToList()) DestroyNow(g);
            Build(builders[index]);
        }

        internal static void RequestScene(int index) { pendingScene = index; }

        internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(o => !o.destroyed).ToList(); }

        internal static void Register(GameObject go) { objects.Add(go); }

        static IEnumerable<Behaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Behaviour>()).ToList();
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Frame()
        {
            // While a coroutine waits on a web request, frames take real time, as on a device.
            if (coroutines.Any(c => c.wait is AsyncOperation && !((AsyncOperation)c.wait).isDone)) System.Threading.Thread.Sleep((int)(frameTime * 1000));
            Input.BeginFrame();
            float dt = frameTime * Time.timeScale;
            Time.unscaledDeltaTime = frameTime;
            Time.unscaledTime += frameTime;
            Starts();
            fixedAccumulator += dt;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Call("FixedUpdate");
                Physics.Step();
            }
            Time.deltaTime = dt;
            Time.time += dt;
            Starts();
            Call("Update");
            RunInvokes();
            RunCoroutines();
            foreach (ITicking t in Behaviours().Where(b => b.enabled).OfType<ITicking>()) t.Tick(dt);
            Call("LateUpdate");
            foreach (var d in toDestroy.Where(d => d.Key <= Time.time).ToList()) { toDestroy.Remove(d); DestroyNow(d.Value); }
            if (pendingScene >= 0) { int s = pendingScene; pendingScene = -1; LoadScene(s); }
        }

        /// <summary>Runs frames until the given seconds have passed (real seconds when time is stopped).</summary>
        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / frameTime); i > 0 && !quit; i--) Frame();
        }

        static void Starts()
        {
            foreach (Behaviour b in Behaviours().Where(b => b.awoken && !b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy))
            {
                b.started = true;
                // Unlike Unity, which runs a Start declared as IEnumerator as a coroutine, this
                // stub ignores what Start returns. Such a Start only builds its iterator, and none
                // of its body ever runs.
                Send(b, "Start");
            }
        }

        static void Call(string message)
        {
            foreach (Behaviour b in Behaviours())
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, message);
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name + ":" + args;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[key] = m;
        }

        /// <summary>Calls a message method if the script has one; an exception is logged, as Unity does.</summary>
        internal static object Send(Component c, string name, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), name, args.Length);
            if (m == null) return null;
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return null;
        }

        internal static void SendMessage(GameObject go, string name, object value)
        {
            foreach (Component c in go.components.ToList())
            {
                object r = FindMethod(c.GetType(), name, 1) != null && value != null ? Send(c, name, value) : Send(c, name);
                if (r is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
            }
        }

        static void Activate(GameObject go)
        {
            if (building > 0) return;
            foreach (Transform t in go.transform.Tree())
            {
                GameObject g = t.gameObject;
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                {
                    if (!g.activeInHierarchy || b.destroyed) continue;
                    if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
                    if (b.enabled && !b.onEnabled && g.activeInHierarchy) { b.onEnabled = true; Send(b, "OnEnable"); }
                }
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Transform t in go.transform.Tree())
                foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToList())
                {
                    if (b is MonoBehaviour) StopCoroutines((MonoBehaviour)b, null);
                    if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
                }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (building > 0 || go.isAsset) return;
            bool now = go.activeInHierarchy;
            if (!was && now) Activate(go);
            else if (was && !now) Deactivate(go);
        }

        internal static void Added(Component c)
        {
            if (c.gameObject.activeInHierarchy) Activate(c.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (building > 0 || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Activate(b.gameObject);
            else if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null)) toDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = obj as Component;
                // A texture, sprite or other asset made at run time is only marked gone.
                if (c == null) { obj.destroyed = true; return; }
                if (c is Behaviour && ((Behaviour)c).onEnabled) { ((Behaviour)c).onEnabled = false; Send(c, "OnDisable"); }
                if (c is Behaviour && ((Behaviour)c).awoken) Send(c, "OnDestroy");
                Forget(c);
                c.gameObject.components.Remove(c);
                return;
            }
            if (go.activeInHierarchy) Deactivate(go);
            List<Transform> tree = go.transform.Tree().ToList();
            foreach (Transform t in tree)
                foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToList())
                    if (b.awoken) Send(b, "OnDestroy");
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            go.transform.m_Parent = null;
            foreach (Transform t in tree)
            {
                foreach (Component c in t.gameObject.components) Forget(c);
                t.gameObject.destroyed = true;
                objects.Remove(t.gameObject);
            }
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            invokes.RemoveAll(i => i.target == c);
            foreach (Coroutine r in coroutines.Where(r => r.owner == c)) r.stopped = true;
        }

        #region Instantiate
        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            building++;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                foreach (var pair in map.ToList()) if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                copy.name = source.name + "(Clone)";
                copy.isAsset = false;
                copy.dontDestroy = false;
                copy.transform.SetParent(parent, false);
                if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            }
            finally { building--; }
            if (copy.activeInHierarchy) Activate(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag; copy.active = source.active;
            map[source] = copy;
            foreach (Component c in source.components)
                map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly;
                    // Unlike Unity, which copies serialized lists, arrays and serializable class
                    // instances by value, this gives the clone the same object whenever Remap does
                    // not copy it. A List<int> or a plain data object in a field is then shared by
                    // the original and the clone. A public Dictionary, which Unity leaves at its
                    // initial value in the clone, is shared here too.
                    if (serialized) f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Array a = value as Array;
            if (a != null && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // A copy's events are its own (with the listeners the original was wired with).
            if (value is Events.UnityEvent) return ((Events.UnityEvent)value).Copy();
            return value;
        }

        class ReferenceComparer : IEqualityComparer<Object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();
            public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }
        #endregion

        #region Invoke and coroutines
        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { target = target, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.target == target && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Any(i => i.target == target && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry i in invokes.Where(i => i.due <= Time.time + 1e-5f).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Contains(i)) continue;
                if (i.repeat > 0) i.due += i.repeat; else invokes.Remove(i);
                Send(i.target, i.method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            if (!owner.gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"); return c; }
            if (Step(c)) coroutines.Add(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, string name = null)
        {
            // Unlike Unity, where StopCoroutine with a name stops only coroutines started by that
            // name, a name here matches any coroutine of the owner whose outermost iterator has a
            // type name holding "<name>", however that coroutine was started.
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner))
                if ((routine == null && name == null) || c.stack.Contains(routine) || (name != null && c.stack.Last().GetType().Name.Contains("<" + name + ">")))
                    c.stopped = true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
                if (c.stopped || c.owner.destroyed) coroutines.Remove(c);
                else if (c.Ready() && !Step(c)) coroutines.Remove(c);
        }

        /// <summary>Runs a coroutine to its next wait; false when it has ended.</summary>
        static bool Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                if (c.stopped) return false;
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.stopped = true; return false; }
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
                c.wait = y;
                c.waitUntil = y is WaitForSeconds ? Time.time + ((WaitForSeconds)y).seconds : 0;
                return true;
            }
            c.done = true;
            return false;
        }
        #endregion
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool stopped, done;
        internal object wait;
        internal float waitUntil;

        internal bool Ready()
        {
            if (wait is WaitForSeconds) return Time.time >= waitUntil - 1e-5f;
            if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
            if (wait is Coroutine) return ((Coroutine)wait).done || ((Coroutine)wait).stopped;
            return true;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
    }
}
