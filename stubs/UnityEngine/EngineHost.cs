// Stand-in of the Unity engine for running the game under .NET (not Unity's code):
// EngineHost plays the Unity player's part for a host (the example, a test): it steps frames,
// sends the messages, runs coroutines and physics, keeps the scene, prefabs and input.
//
// Building objects as a scene would hold them: `new GameObject("x")` is in the scene and active, so each
// AddComponent of a MonoBehaviour calls its Awake at once. To have all Awakes run after the whole scene
// exists (as a scene load does), SetActive(false) the roots first, add everything, then SetActive(true).
// Prefabs: `var p = EngineHost.CreatePrefab("P");` then children as
// `var c = new GameObject("x"); c.transform.SetParent(p.transform);` and only then AddComponent
// (a prefab's components get no Awake); RegisterPrefab("UI/P", p) makes Resources.Load("UI/P") give it.
// Animator triggers are read with EngineHost.Triggers(animator); the current state is set with animator.Play(name).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        static string persistentPath = Path.Combine(AppContext.BaseDirectory, "persistent");
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<GameObject> prefabRoots = new List<GameObject>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Exception> exceptions = new List<Exception>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        static double fixedAccumulator;
        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        public static bool LogToConsole { get; set; }
        public static IReadOnlyList<Exception> Exceptions => exceptions.ToArray();

        public static string PersistentDataPath
        {
            get => persistentPath;
            set { persistentPath = value; PlayerPrefs.Forget(); }
        }

        internal static IEnumerable<GameObject> Scene => scene.ToArray().Where(g => !g.destroyed && g.inScene);

        public static void Reset()
        {
            foreach (var g in scene.ToArray().Concat(prefabRoots)) Destroy(g);
            scene.Clear(); prefabRoots.Clear(); prefabs.Clear(); routines.Clear(); exceptions.Clear();
            Resources.cache.Clear();
            Time.Reset();
            fixedAccumulator = 0;
            Physics2D.gravity = new Vector2(0f, -9.81f);
            Physics2D.touching.Clear();
            Input.Reset();
            SceneManager.active = "";
            PlayerPrefs.Forget();
        }

        public static GameObject CreatePrefab(string name)
        {
            var g = new GameObject(name);
            MakePrefab(g);
            prefabRoots.Add(g);
            return g;
        }

        public static void RegisterPrefab(string resourcesPath, GameObject prefab) => prefabs[Resources.Norm(resourcesPath)] = prefab;

        public static void SetTouches(params Touch[] touches) => Input.touches = (Touch[])(touches ?? new Touch[0]).Clone();
        public static void SetMouse(Vector3 position, params int[] buttonsDown) { Input.mouse = position; Input.buttons = new HashSet<int>(buttonsDown ?? new int[0]); }
        public static void PressButtonUp(string name) => Input.pendingUp.Add(name);
        public static IReadOnlyList<string> Triggers(Animator animator) => animator.triggers.ToArray();

        public static void StepSeconds(float seconds, float deltaTime = 1f / 60f) => Step((int)Math.Ceiling(seconds / deltaTime - 1e-4), deltaTime);

        public static void Step(int frames = 1, float deltaTime = 1f / 60f)
        {
            for (int f = 0; f < frames; f++)
            {
                Time.Advance(deltaTime);
                Input.BeginFrame();
                RunStarts();
                fixedAccumulator += Time.dt;
                // Fixed steps catch up here without any limit per frame, while Unity stops at
                // Time.maximumDeltaTime; so Step(1, 1f) runs 50 FixedUpdates at the default 0.02 s
                // step.
                while (Time.fixedDt > 0 && fixedAccumulator >= Time.fixedDt - 1e-7)
                {
                    fixedAccumulator -= Time.fixedDt;
                    Time.inFixed = true;
                    try { Broadcast("FixedUpdate"); Physics2D.Simulate(Time.fixedDt); }
                    finally { Time.inFixed = false; }
                }
                Broadcast("Update");
                ResumeCoroutines();
                Broadcast("LateUpdate");
                Input.EndFrame();
            }
        }

        // ---- scene bookkeeping ----
        internal static void Register(GameObject g) { g.inScene = true; scene.Add(g); }

        static void MakePrefab(GameObject root)
        {
            foreach (var g in root.Tree())
            {
                g.prefab = true;
                if (g.inScene) { g.inScene = false; scene.Remove(g); StopOwned(g); }
            }
        }

        internal static void Reparented(GameObject g)
        {
            var p = g.tr.parentT;
            if (p != null && p.go.prefab && !g.prefab) MakePrefab(g);
            else if (g.inScene) AwakeTree(g);
        }

        internal static IEnumerable<Object> FindAll(Type type) =>
            Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.Cast<Object>().Prepend(g)).Where(type.IsInstanceOfType);

        /// <summary>
        /// Takes effect at once: the objects are flagged destroyed, lose their coroutines and leave
        /// the scene before the caller's next line, whereas Unity's Object.Destroy delays the
        /// actual destruction until after the current Update loop.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject g)
            {
                g.tr.parentT?.children.Remove(g.tr);
                g.tr.parentT = null;
                foreach (var x in g.Tree().ToList())
                {
                    StopOwned(x);
                    foreach (var c in x.comps) c.destroyed = true;
                    x.destroyed = true;
                    if (x.inScene) { x.inScene = false; scene.Remove(x); }
                }
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) StopOwned(mb);
                c.go.comps.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void StopOwned(object owner)
        {
            foreach (var co in routines.ToArray())
                if (!co.done && (ReferenceEquals(co.owner, owner) || ReferenceEquals(co.owner.go, owner))) Stop(co);
        }
        internal static void StopTree(GameObject g) { foreach (var x in g.Tree()) StopOwned(x); }

        // ---- messages ----
        static MethodInfo Method(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methods.TryGetValue(key, out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= argc);
            return methods[key] = m;
        }

        static object Call(MonoBehaviour mb, MethodInfo m, object[] args = null)
        {
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            catch (Exception e) { Report(e); }
            return null;
        }

        internal static void Report(Exception e)
        {
            exceptions.Add(e);
            Debug.LogException(e);
        }

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.go.inScene && mb.go.activeInHierarchy;

        internal static void Awake(MonoBehaviour mb)
        {
            mb.awoken = true;
            var m = Method(mb.GetType(), "Awake", 0);
            if (m != null) Call(mb, m);
        }

        internal static void AwakeTree(GameObject root)
        {
            foreach (var g in root.Tree().ToList())
                foreach (var mb in g.comps.OfType<MonoBehaviour>().ToList())
                    if (!mb.awoken && Live(mb)) Awake(mb);
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var g in Scene)
                    foreach (var mb in g.comps.OfType<MonoBehaviour>().ToList())
                    {
                        if (mb.started || !mb.awoken || !mb.enabled || !Live(mb)) continue;
                        mb.started = any = true;
                        var m = Method(mb.GetType(), "Start", 0);
                        if (m != null && Call(mb, m) is IEnumerator e && Live(mb)) mb.StartCoroutine(e);
                    }
            }
        }

        // As Unity's behaviour lists: the ones enabled or activated during the pass wait for the next one.
        static void Broadcast(string message)
        {
            foreach (var mb in Scene.SelectMany(g => g.comps.OfType<MonoBehaviour>()).Where(mb => mb.started && mb.enabled && Live(mb)).ToList())
            {
                if (!mb.enabled || !Live(mb)) continue;
                var m = Method(mb.GetType(), message, 0);
                if (m != null) Call(mb, m);
            }
        }

        internal static void SendMessage(GameObject g, string name, object value, bool hasValue, bool requireReceiver = true)
        {
            if (!g.activeInHierarchy) return;
            bool any = false;
            foreach (var mb in g.comps.OfType<MonoBehaviour>().ToList())
            {
                var m = Method(mb.GetType(), name, hasValue ? 1 : 0);
                if (m == null || mb.destroyed) continue;
                any = true;
                Call(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            if (!any && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- coroutines ----
        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            routines.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(Coroutine co)
        {
            co.done = true;
            if (co.child != null) Stop(co.child);
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (co.done) return;
            if (!more)
            {
                co.done = true;
                foreach (var w in co.waiters.ToArray())
                    if (!w.done && ReferenceEquals(w.wait, co) && Live(w.owner)) Advance(w);
                return;
            }
            var y = co.routine.Current;
            co.frame = Time.frameCount;
            co.child = null;
            if (y is IEnumerator nested) y = co.child = Run(co.owner, nested);
            co.wait = y;
            if (y is WaitForSeconds ws) co.until = Time.t + ws.seconds;
            else if (y is WaitForSecondsRealtime wr) co.until = Time.ut + wr.seconds;
            else if (y is Coroutine c) c.waiters.Add(co);
        }

        static bool Ready(Coroutine co)
        {
            if (Time.frameCount <= co.frame) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.t >= co.until - 1e-5;
                case WaitForSecondsRealtime _: return Time.ut >= co.until - 1e-5;
                case Coroutine c: return c.done;
                // Any other yielded value, null included, resumes in the next frame's coroutine
                // pass after Update, so WaitForFixedUpdate or WaitForEndOfFrame does not resume at
                // its own point of the frame as in Unity.
                default: return true;
            }
        }

        static void ResumeCoroutines()
        {
            foreach (var co in routines.ToArray())
            {
                if (co.done) continue;
                if (!Live(co.owner)) { Stop(co); continue; }
                if (Ready(co)) Advance(co);
            }
            routines.RemoveAll(c => c.done);
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject || original is Component)
            {
                var src = original as GameObject ?? ((Component)original).go;
                var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                var made = new List<GameObject>();
                var root = Build(src, null, map, made);
                root.name = src.name + "(Clone)";
                root.tr.lpos = src.tr.position; root.tr.leuler = src.tr.WorldEuler();
                foreach (var c in map.Values.OfType<Component>()) if (!(c is Transform)) Remap(c, map);
                foreach (var g in made) Register(g);
                if (parent != null) root.tr.SetParent(parent, false);
                else AwakeTree(root);
                return (Object)map[original];
            }
            var copy = original.ShallowCopy();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject Build(GameObject s, Transform parent, Dictionary<object, object> map, List<GameObject> made)
        {
            var g = new GameObject(s.name, false, (Transform)Activator.CreateInstance(s.tr.GetType(), true))
                { tag = s.tag, layer = s.layer, active = s.active };
            g.tr.lpos = s.tr.lpos; g.tr.leuler = s.tr.leuler; g.tr.lscale = s.tr.lscale;
            g.tr.parentT = parent;
            parent?.children.Add(g.tr);
            map[s] = g; map[s.tr] = g.tr;
            made.Add(g);
            foreach (var c in s.comps)
            {
                if (c is Transform) continue;
                var k = (Component)c.ShallowCopy();
                k.go = g;
                if (k is MonoBehaviour mb) mb.awoken = mb.started = false;
                g.comps.Add(k);
                map[c] = k;
            }
            foreach (var ch in s.tr.children) Build(ch.go, g.tr, map, made);
            return g;
        }

        static FieldInfo[] Fields(Type type)
        {
            if (fields.TryGetValue(type, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(x => !x.FieldType.IsPrimitive && !x.FieldType.IsEnum && x.FieldType != typeof(string)));
            return fields[type] = list.ToArray();
        }

        // Fields pointing into the cloned hierarchy are re-pointed; plain objects are copied by value when
        // Unity would serialize them (engine state, public or [SerializeField] of [Serializable] types),
        // otherwise the clone gets its own initial value, as Unity's fresh instance would.
        static void Remap(object obj, Dictionary<object, object> map, int depth = 0)
        {
            object fresh = null;
            bool made = false;
            foreach (var f in Fields(obj.GetType()))
            {
                var v = f.GetValue(obj);
                if (v == null) continue;
                object nv;
                var t = v.GetType();
                if (t.IsClass && !(v is Object || v is string || v is Delegate || v is Array || v is Events.UnityEventBase || t.Namespace == "System.Collections.Generic"))
                {
                    bool engine = f.DeclaringType.Namespace?.StartsWith("UnityEngine") == true;
                    if (depth < 10 && (engine || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && t.IsDefined(typeof(SerializableAttribute), false))))
                        Remap(nv = memberwise.Invoke(v, null), map, depth + 1);
                    else
                    {
                        if (!made) { made = true; try { fresh = Activator.CreateInstance(obj.GetType(), true); } catch { } }
                        nv = fresh == null ? v : f.GetValue(fresh);
                    }
                }
                else nv = MapValue(v, map);
                if (!ReferenceEquals(nv, v)) f.SetValue(obj, nv);
            }
        }

        static object MapValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var m)) return m;
            if (v is Object) return v;
            if (v is Events.UnityEventBase ev) return ev.CloneFor(map);
            // Arrays and Lists are copied whatever the field's access, while Unity's Instantiate
            // carries over only serialized fields and leaves the rest at the new instance's
            // initial value.
            if (v is Array a && a.Rank == 1)
            {
                var copy = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(copy.GetValue(i), map), i);
                return copy;
            }
            var type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v) list.Add(MapValue(item, map));
                return list;
            }
            // Gives a copy of the original's entries, though Unity does not serialize dictionaries
            // and its clone would hold what a fresh instance starts with.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return Activator.CreateInstance(type, v);
            return v;
        }
    }
}
