// Stands in for the Unity player loop: scene loading, the frame (Start, FixedUpdate, Update,
// coroutines, Invoke timers, LateUpdate, end of frame, deferred Destroy, scene change), lifecycle
// messages, Instantiate's copying, and the host's view of the live objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        internal class Timer { public string name; public double at; public float rate; }

        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> endOfFrame = new List<Coroutine>();
        internal static readonly List<Action> later = new List<Action>();
        internal static int pendingScene = -1;

        public static void Boot() { LoadScene(0); }

        public static void Run(float seconds)
        {
            // Seconds become whole 0.02-second frames, so Run(1) steps 50 times; Unity frames have
            // no fixed length.
            for (int n = (int)Math.Round(seconds / 0.02); n > 0; n--) Step();
        }

        public static void Step()
        {
            Time.frameCount++;
            Time.timeD += 0.02;
            Action[] acts = later.ToArray();
            later.Clear();
            foreach (Action a in acts) Guard(a);
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator e) b.StartCoroutine(e);
                }
            // Runs exactly once per frame here, whereas Unity runs FixedUpdate zero or more times
            // per frame to keep a fixed physics step.
            Phase("FixedUpdate");
            Phase("Update");
            foreach (MonoBehaviour b in Behaviours())
                foreach (Coroutine c in b.routines.ToArray()) if (Ready(c)) Advance(c);
            foreach (MonoBehaviour b in Behaviours())
                foreach (Timer t in b.timers.ToArray())
                    if (!b.destroyed && b.timers.Contains(t) && Time.timeD + 1e-6 >= t.at)
                    {
                        if (t.rate > 0) t.at += t.rate; else b.timers.Remove(t);
                        Send(b, t.name);
                    }
            Phase("LateUpdate");
            // End-of-frame coroutines resume before the deferred destroys below, so objects
            // destroyed this frame are still alive to them; in Unity they resume after rendering,
            // when those objects are already gone.
            Coroutine[] eof = endOfFrame.ToArray();
            endOfFrame.Clear();
            foreach (Coroutine c in eof) if (!c.done) Advance(c);
            Object[] dead = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object d in dead) DestroyNow(d);
            if (pendingScene >= 0)
            {
                int i = pendingScene;
                pendingScene = -1;
                foreach (Transform r in roots.ToArray()) if (!r.gameObject.dontDestroy) DestroyNow(r.gameObject);
                LoadScene(i);
            }
        }

        static void LoadScene(int i)
        {
            foreach (GameObject go in Layout.Load(Application.dataPath + "/Scenes/" + i + ".txt")) GoLive(go);
        }

        static void Phase(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.isActiveAndEnabled) Send(b, message);
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in All())
                foreach (Component c in go.comps) if (c is MonoBehaviour b) list.Add(b);
            return list;
        }

        public static IEnumerable<GameObject> All()
        {
            var list = new List<GameObject>();
            foreach (Transform r in roots) Walk(r, list);
            return list;
        }
        static void Walk(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform ch in t.children) Walk(ch, list);
        }

        public static string PathOf(GameObject go)
        {
            Transform p = go.transform.parent;
            return p == null ? go.name : PathOf(p.gameObject) + "/" + go.name;
        }

        public static GameObject FindByPath(string suffix)
        {
            GameObject found = null;
            foreach (GameObject go in All())
            {
                string p = PathOf(go).Replace("(Clone)", "");
                if (p != suffix && !p.EndsWith("/" + suffix)) continue;
                if (go.activeInHierarchy) return go;
                if (found == null) found = go;
            }
            return found;
        }

        public static void Quit()
        {
            foreach (MonoBehaviour b in Behaviours()) Send(b, "OnApplicationPause", true);
            foreach (MonoBehaviour b in Behaviours()) Send(b, "OnApplicationQuit");
        }

        // --- lifecycle ---

        // go's activeInHierarchy has just become `on`: Awake/OnEnable or OnDisable down the tree
        internal static void Activate(GameObject go, bool on)
        {
            foreach (Component c in go.comps.ToArray())
            {
                if (go.activeInHierarchy != on) return;
                if (c.destroyed || !(c is Behaviour b)) continue;
                if (on) Wake(b);
                else
                {
                    if (b.live) { b.live = false; Send(b, "OnDisable"); }
                    (b as MonoBehaviour)?.StopAllCoroutines();
                }
            }
            foreach (Transform ch in go.transform.children.ToArray())
                if (ch.gameObject.self && !ch.gameObject.destroyed) Activate(ch.gameObject, on);
        }

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (!b.destroyed && b.go.activeInHierarchy && !b.live) { b.live = true; Send(b, "OnEnable"); }
        }

        // a built (asset) tree joins the live world and wakes
        internal static void GoLive(GameObject root)
        {
            SetLive(root);
            if (root.transform.parent == null) roots.Add(root.transform);
            if (root.activeInHierarchy) Activate(root, true);
        }
        static void SetLive(GameObject go)
        {
            go.asset = false;
            foreach (Transform ch in go.transform.children) SetLive(ch.gameObject);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            // A Transform passed on its own reaches the last branch and is only flagged destroyed,
            // still attached, whereas Unity refuses to destroy a Transform and logs an error.
            if (obj is GameObject go)
            {
                bool was = go.activeInHierarchy;
                go.transform.Siblings().Remove(go.transform);
                go.dying = true;
                if (was) Activate(go, false);
                Kill(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b)
                {
                    if (b.live) { b.live = false; Send(b, "OnDisable"); }
                    (b as MonoBehaviour)?.StopAllCoroutines();
                    if (b.awoken) Send(b, "OnDestroy");
                }
                c.destroyed = true;
                c.go.comps.Remove(c);
            }
            else obj.destroyed = true;
        }
        static void Kill(GameObject go)
        {
            foreach (Component c in go.comps.ToArray()) if (c is Behaviour b && b.awoken) Send(b, "OnDestroy");
            foreach (Component c in go.comps)
            {
                c.destroyed = true;
                (c as MonoBehaviour)?.StopAllCoroutines();
                (c as MonoBehaviour)?.timers.Clear();
            }
            go.destroyed = true;
            foreach (Transform ch in go.transform.children.ToArray()) Kill(ch.gameObject);
        }

        // --- messages ---

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // a method by name on a script, any visibility, declared on the script or its script bases
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
            return methods[(type, name)] = m;
        }

        // calls a method by name with 0 or 1 argument; exceptions are printed and swallowed
        internal static object Send(Component target, string name, object arg = null)
        {
            MethodInfo m = Method(target.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (Exception e) { Report(e); }
            return null;
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Report(e); }
        }

        static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Console.WriteLine("[exception] " + e);
        }

        // --- coroutines ---

        static bool Ready(Coroutine c)
        {
            if (c.done || c.wait is WaitForEndOfFrame || c.frame == Time.frameCount) return false;
            return !(c.wait is WaitForSeconds) || Time.timeD + 1e-6 >= c.until;
        }

        // runs a coroutine to its next yield
        internal static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more = false;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count > 0) continue;
                    c.done = true;
                    c.owner.routines.Remove(c);
                    return;
                }
                object y = top.Current;
                if (y is IEnumerator e2) { c.stack.Push(e2); continue; }
                // Only WaitForSeconds and WaitForEndOfFrame hold a coroutine back in Ready; any
                // other value, a yielded Coroutine included, resumes next frame, whereas Unity
                // waits for a yielded Coroutine to finish.
                c.wait = y;
                c.frame = Time.frameCount;
                if (y is WaitForSeconds w) c.until = Time.timeD + w.seconds;
                if (y is WaitForEndOfFrame) endOfFrame.Add(c);
                return;
            }
        }

        // --- Instantiate ---

        internal static GameObject CloneTree(GameObject src)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            GameObject root = Copy(src, null, map, pairs);
            foreach (var (a, b) in pairs) CopyFields(a, b, a.GetType(), map);
            return root;
        }
        static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, true) { tag = src.tag, self = src.self };
            Transform s = src.transform, t = go.transform;
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            ((RectTransform)t).sizeDelta = ((RectTransform)s).sizeDelta;
            if (parent != null) t.SetParent(parent, false);
            map[src] = go;
            map[s] = t;
            foreach (Component c in src.comps)
                if (!(c is Transform))
                {
                    Component n = go.AddRaw(c.GetType());
                    map[c] = n;
                    pairs.Add((c, n));
                }
            foreach (Transform ch in s.children) Copy(ch.gameObject, t, map, pairs);
            return go;
        }

        // engine and plug-in stand-ins copy all their fields, game scripts their serialized ones
        static bool IsStub(Type t)
        {
            string ns = t.Namespace ?? "";
            return ns.StartsWith("UnityEngine") || ns.StartsWith("DG") || ns.StartsWith("Spine") || t.Name.StartsWith("PolyNav") || t.Name.StartsWith("ETC");
        }

        internal static bool Serialized(FieldInfo f)
        {
            // Readonly public fields pass this test and are copied by Instantiate and filled by
            // Normalize, whereas Unity does not serialize readonly fields.
            return !f.IsStatic && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool stub = IsStub(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((stub || Serialized(f)) && Serializable(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out Object r) ? r : o;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l)
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (object x in l) n.Add(CopyValue(x, map));
                return n;
            }
            object copy = Activator.CreateInstance(t, true);
            CopyFields(v, copy, t, map);
            return copy;
        }

        // the kinds of values Unity serializes: plain values, strings, engine objects, arrays and
        // lists of them, and the game's [Serializable] classes
        static bool Serializable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return IsPlainSerializable(t);
        }
        static bool IsPlainSerializable(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.Assembly == typeof(Engine).Assembly
                && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        // as after Unity's deserialization, a script's serialized lists, arrays and [Serializable]
        // objects are never null
        internal static void Normalize(object o, int depth = 0)
        {
            for (Type t = o.GetType(); t != null && !IsStub(t) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (!Serialized(f) || f.GetValue(o) != null || !Serializable(ft) || typeof(Object).IsAssignableFrom(ft)) continue;
                    if (ft == typeof(string)) f.SetValue(o, "");
                    else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType) f.SetValue(o, Activator.CreateInstance(ft));
                    else if (depth < 5 && !ft.IsValueType)
                    {
                        object n = Activator.CreateInstance(ft, true);
                        Normalize(n, depth + 1);
                        f.SetValue(o, n);
                    }
                }
        }
    }
}
