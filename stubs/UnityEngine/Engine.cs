// Stand-in for the Unity engine's player loop, the part of Unity that the host program drives:
// the frame loop on a simulated clock, the script messages (Awake, OnEnable, Start, Update,
// LateUpdate, OnDisable, OnDestroy, ...) found by name, coroutines, Invoke, Destroy at the end of
// the frame, scene loading through builders the host registers, blank placeholders for still-null
// serialized references, and Instantiate as a clone. Not part of Unity's API: the host's handle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Seconds of simulated time in one frame.</summary>
        public static float FrameSeconds = 0.05f;

        /// <summary>Set by Application.Quit; the host ends the run.</summary>
        public static bool QuitRequested;

        /// <summary>Exceptions thrown by the game's scripts during messages, as Unity logs them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        static readonly List<GameObject> live = new List<GameObject>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        /// <summary>Runs each frame after Update and the coroutines (the tween stand-in hooks in here).</summary>
        internal static event Action AfterUpdate;
        static List<GameObject> created;
        static int assetDepth;
        static bool building;
        static string pendingScene;

        internal static string ActiveScene = "";

        // ---------- the host's handle ----------

        /// <summary>Registers the builder of a scene: it makes the scene's root objects and their components.</summary>
        public static void AddScene(string name, Action build) { sceneBuilders[name] = build; }

        /// <summary>Registers the builder of a prefab that Resources.Load gives under a path.</summary>
        public static void AddPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; }

        /// <summary>Builds an object outside any scene, as a prefab: no messages reach it; Instantiate clones it.</summary>
        public static GameObject BuildPrefab(Func<GameObject> build)
        {
            assetDepth++;
            var before = created;
            created = new List<GameObject>();
            try
            {
                var root = build();
                root.isAsset = true;
                FillPlaceholders(created);
                return root;
            }
            finally
            {
                created = before;
                assetDepth--;
            }
        }

        /// <summary>
        /// A new object carrying T, made whole as a scene would give it (blank placeholders for its
        /// serialized references), active or not: what a library makes when the scene has none.
        /// </summary>
        public static T Make<T>(bool active) where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            var c = go.AddComponent<T>();
            FillPlaceholders(new List<GameObject> { go });
            if (active) go.SetActive(true);
            return c;
        }

        /// <summary>The objects of the open scene and the kept ones, in creation order.</summary>
        public static IEnumerable<GameObject> Objects() { return Live(); }

        /// <summary>Opens a scene now, ending the open one.</summary>
        public static void LoadScene(string name) { DoLoadScene(name); }

        /// <summary>Runs frames for that many seconds of simulated time.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameSeconds));
            for (int i = 0; i < frames && !QuitRequested; i++) RunFrame();
        }

        // ---------- the frame ----------

        public static void RunFrame()
        {
            // Every frame moves the clock by the same FrameSeconds (0.05 s unless the host changes
            // it), whereas in Unity the frame time is measured and varies from frame to frame.
            Time.Advance(FrameSeconds);
            Input.BeginFrame();
            foreach (var mb in Behaviours())
                if (!mb.started && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed)
                {
                    mb.started = true;
                    var r = Call(mb, "Start", null);
                    if (r is IEnumerator e) StartCoroutine(mb, e, "Start");
                }
            // FixedUpdate and the 2D physics step run exactly once per frame, over the frame's
            // deltaTime. Unity runs them on a fixed timestep, so a Unity frame can have none of
            // them or several.
            foreach (var mb in Behaviours()) if (Runs(mb)) Call(mb, "FixedUpdate", null);
            Physics2D.Step(Time.deltaTime);
            foreach (var mb in Behaviours()) if (Runs(mb)) Call(mb, "Update", null);
            RunInvokes();
            StepCoroutines(false);
            AfterUpdate?.Invoke();
            foreach (var mb in Behaviours()) if (Runs(mb)) Call(mb, "LateUpdate", null);
            StepCoroutines(true);
            RunDestroys();
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                DoLoadScene(name);
            }
        }

        static bool Runs(MonoBehaviour mb)
        {
            return mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var g in live.ToArray())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        internal static IEnumerable<GameObject> Live()
        {
            foreach (var g in live.ToArray())
                if (!g.destroyed) yield return g;
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (var g in Live())
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) { yield return g; continue; }
                foreach (var c in g.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)
                        && (includeInactive || !(c is Behaviour b) || b.enabled || !(c is MonoBehaviour)))
                        yield return c;
            }
        }

        // ---------- objects and their messages ----------

        internal static void Register(GameObject g)
        {
            if (assetDepth > 0) g.isAsset = true;
            else live.Add(g);
            created?.Add(g);
        }

        static bool Quiet(GameObject g) { return building || g.isAsset || assetDepth > 0; }

        internal static void ComponentAdded(Component c)
        {
            if (Quiet(c.gameObject) || !(c is MonoBehaviour mb) || !c.gameObject.activeInHierarchy) return;
            Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
            }
            if (mb.enabled && !mb.enableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enableCalled = true;
                Call(mb, "OnEnable", null);
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (!mb.enableCalled) return;
            mb.enableCalled = false;
            Call(mb, "OnDisable", null);
        }

        internal static void ActiveChanged(GameObject g, bool wasActive)
        {
            if (Quiet(g)) return;
            bool now = g.activeInHierarchy;
            if (now == wasActive) return;
            if (now)
            {
                foreach (var o in g.transform.Walk(false))
                    foreach (var c in o.components.ToArray())
                        if (c is MonoBehaviour mb && !mb.destroyed && o.activeInHierarchy) Wake(mb);
            }
            else
            {
                foreach (var o in g.transform.Walk(true))
                    foreach (var c in o.components.ToArray())
                        if (c is MonoBehaviour mb && !mb.gameObject.activeInHierarchy)
                        {
                            Sleep(mb);
                            StopCoroutines(mb, x => true);
                        }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || b.gameObject == null || Quiet(b.gameObject) || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) Wake(mb);
            else Sleep(mb);
        }

        static MethodInfo Find(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name + ":" + args;
            if (methods.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethod);
                if (m != null) break;
            }
            methods[key] = m;
            return m;
        }

        /// <summary>Calls a script's method by name, as Unity sends a message; an exception is logged, not thrown.</summary>
        internal static object Call(MonoBehaviour mb, string name, object arg)
        {
            var m = Find(mb.GetType(), name, 0);
            object[] args = null;
            if (arg != null || m == null)
            {
                var m1 = Find(mb.GetType(), name, 1);
                if (m1 != null && (arg == null || m1.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
                {
                    m = m1;
                    args = new[] { arg };
                }
            }
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
                return null;
            }
        }

        internal static bool Send(MonoBehaviour mb, string name, object arg)
        {
            if (Find(mb.GetType(), name, 0) == null && Find(mb.GetType(), name, 1) == null) return false;
            Call(mb, name, arg);
            return true;
        }

        public static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // ---------- destroying ----------

        internal static void ScheduleDestroy(Object obj, float t)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void RunDestroys()
        {
            var due = pendingDestroy.Where(p => p.Value <= Time.time + 1e-4f).ToList();
            foreach (var p in due) pendingDestroy.Remove(p);
            foreach (var p in due) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                var all = g.transform.Walk(true).ToList();
                foreach (var o in all)
                    foreach (var c in o.components.ToArray())
                        if (c is MonoBehaviour mb) Sleep(mb);
                foreach (var o in all)
                    foreach (var c in o.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy", null);
                if (g.transform.parentTr != null) g.transform.parentTr.children.Remove(g.transform);
                g.transform.parentTr = null;
                foreach (var o in all)
                {
                    o.destroyed = true;
                    foreach (var c in o.components) Forget(c);
                    live.Remove(o);
                }
            }
            else if (obj is Transform) Debug.LogError("Destroying the Transform of " + obj.name + " is not permitted.");
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    Sleep(mb);
                    if (mb.awoken) Call(mb, "OnDestroy", null);
                }
                comp.gameObject.components.Remove(comp);
                Forget(comp);
            }
            else obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, x => true);
                CancelInvokes(mb, null);
            }
        }

        // ---------- scenes ----------

        /// <summary>SceneManager.LoadScene: the scene opens at the end of the frame.</summary>
        internal static void RequestScene(string name) { pendingScene = name; }

        static void DoLoadScene(string name)
        {
            foreach (var g in live.ToArray())
                if (!g.destroyed && g.transform.parent == null && !g.persistent) DestroyNow(g);
            foreach (var p in pendingDestroy.ToArray())
                if (p.Key.destroyed) pendingDestroy.Remove(p);
            ActiveScene = name;
            created = new List<GameObject>();
            building = true;
            try
            {
                if (sceneBuilders.TryGetValue(name, out var build)) build();
                else Debug.Log("Scene '" + name + "' has no builder: it opens empty.");
            }
            catch (Exception e) { Report(e); }
            var made = created;
            created = null;
            FillPlaceholders(made);
            building = false;
            foreach (var g in made)
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour mb && !mb.destroyed && g.activeInHierarchy) Wake(mb);
            SceneManager.RaiseLoaded();
        }

        internal static GameObject Prefab(string path)
        {
            if (prefabs.TryGetValue(path, out var p) && p != null) return p;
            if (!prefabBuilders.TryGetValue(path, out var build)) return null;
            p = BuildPrefab(build);
            prefabs[path] = p;
            return p;
        }

        // ---------- serialized fields: placeholders and clones ----------

        static bool IsEngineType(Type t)
        {
            return t.Namespace != null && t.Namespace.StartsWith("UnityEngine") || t == typeof(MonoBehaviour);
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized
                        && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)
                        && IsSerializable(f.FieldType))
                        yield return f;
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericTypeDefinition) return false;
            if (typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsSerializable;
            return t.IsSerializable && !(t.IsGenericType);
        }

        static bool IsAssetType(Type t)
        {
            return typeof(Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject)
                && !t.IsAbstract && t != typeof(Object);
        }

        static Object BlankAsset(Type t, string name)
        {
            var a = (Object)Activator.CreateInstance(t, true);
            a.name = name;
            return a;
        }

        /// <summary>
        /// Gives each still-null serialized reference field of the game's components a blank
        /// placeholder: an object of the field's name below the component with that component, else the scene's
        /// object of that (game) component type, else a new object named after the field under the
        /// component's object; blank assets for Sprite and the like; empty arrays, lists and strings.
        /// </summary>
        static void FillPlaceholders(List<GameObject> made)
        {
            var queue = new Queue<Component>();
            foreach (var g in made)
                foreach (var c in g.components)
                    if (!IsEngineType(c.GetType())) queue.Enqueue(c);
            int guard = 0;
            while (queue.Count > 0 && guard++ < 5000)
            {
                var c = queue.Dequeue();
                foreach (var f in SerializedFields(c.GetType()))
                {
                    var value = f.GetValue(c);
                    var ft = f.FieldType;
                    if (ft == typeof(string)) { if (value == null) f.SetValue(c, ""); continue; }
                    if (ft.IsArray)
                    {
                        var et = ft.GetElementType();
                        var arr = (Array)value ?? Array.CreateInstance(et, 0);
                        if (typeof(Object).IsAssignableFrom(et))
                            for (int i = 0; i < arr.Length; i++)
                                if ((Object)arr.GetValue(i) == null)
                                    arr.SetValue(Placeholder(c, et, f.Name + i, queue), i);
                        f.SetValue(c, arr);
                        continue;
                    }
                    if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var list = (IList)value ?? (IList)Activator.CreateInstance(ft);
                        var et = ft.GetGenericArguments()[0];
                        if (typeof(Object).IsAssignableFrom(et))
                            for (int i = 0; i < list.Count; i++)
                                if ((Object)list[i] == null) list[i] = Placeholder(c, et, f.Name + i, queue);
                        f.SetValue(c, list);
                        continue;
                    }
                    if (typeof(Object).IsAssignableFrom(ft))
                    {
                        if ((Object)value == null)
                        {
                            // Unity leaves an unassigned object reference null, but this stub
                            // fills it, so code that reads the field finds an object where Unity
                            // would give null.
                            var p = Placeholder(c, ft, f.Name, queue);
                            if (p != null) f.SetValue(c, p);
                        }
                        continue;
                    }
                    if (value == null && !ft.IsValueType && ft.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
            }
        }

        static Object Placeholder(Component owner, Type t, string name, Queue<Component> queue)
        {
            if (t.IsAbstract || t == typeof(Object)) return null;
            if (IsAssetType(t)) return BlankAsset(t, name);
            bool asset = owner.gameObject.isAsset;
            if (t == typeof(GameObject) || t == typeof(Transform) || t == typeof(RectTransform))
            {
                var g = NewPlaceholder(owner, name, asset);
                return t == typeof(GameObject) ? (Object)g : g.transform;
            }
            foreach (var g in owner.transform.Walk(true))
                if (g.name == name && g.GetComponent(t) != null) return g.GetComponent(t);
            if (!asset && !IsEngineType(t))
                foreach (var o in FindAll(t, true)) return o;
            var ng = NewPlaceholder(owner, name, asset);
            var comp = ng.AddComponent(t);
            if (!IsEngineType(t)) queue.Enqueue(comp);
            return comp;
        }

        static GameObject NewPlaceholder(Component owner, string name, bool asset)
        {
            if (asset) assetDepth++;
            try
            {
                var g = new GameObject(name);
                g.transform.SetParent(owner.transform, false);
                return g;
            }
            finally { if (asset) assetDepth--; }
        }

        /// <summary>Instantiate: clones an object with its children and its components' fields.</summary>
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) return original.CloneAsset();
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            bool quietBefore = building;
            building = true;
            GameObject root;
            try
            {
                root = CloneTree(srcGo, map, pairs);
                root.name = srcGo.name + "(Clone)";
                foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
                if (parent != null) root.transform.SetParent(parent, false);
                if (pos.HasValue) root.transform.position = pos.Value;
                if (rot.HasValue) root.transform.rotation = rot.Value;
                // In Unity, instantiating in world space under a parent keeps the original's world
                // position, rotation and scale. Here only the world position carries over;
                // rotation and scale stay as local values under the new parent.
                if (!pos.HasValue && parent != null && worldStays)
                {
                    root.transform.position = srcGo.transform.position;
                }
            }
            finally { building = quietBefore; }
            if (!building && assetDepth == 0 && root.activeInHierarchy)
                foreach (var g in root.transform.Walk(false))
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour mb && !mb.destroyed && g.activeInHierarchy) Wake(mb);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var g = new GameObject(src.name);
            g.activeFlag = src.activeFlag;
            g.tag = src.tag;
            g.layer = src.layer;
            var st = (RectTransform)src.transform;
            var dt = (RectTransform)g.transform;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            dt.sizeDelta = st.sizeDelta;
            map[src] = g;
            map[st] = dt;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = g;
                if (c is Behaviour b) ((Behaviour)copy).SetEnabledQuiet(b.enabled);
                g.components.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (var child in src.transform.children.ToArray())
            {
                if (child.go.destroyed) continue;
                var cg = CloneTree(child.go, map, pairs);
                cg.transform.SetParent(g.transform, false);
            }
            return g;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            bool engine = IsEngineType(src.GetType());
            for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (engine ? f.IsInitOnly && !typeof(UnityEventBase).IsAssignableFrom(f.FieldType) : !SerializedFields(t).Contains(f)) continue;
                    if (f.IsInitOnly)
                    {
                        ((UnityEventBase)f.GetValue(dst))?.CopyPersistent((UnityEventBase)f.GetValue(src), map);
                        continue;
                    }
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (v is UnityEventBase ev)
            {
                var copy = (UnityEventBase)Activator.CreateInstance(t, true);
                copy.CopyPersistent(ev, map);
                return copy;
            }
            if (v is Array arr)
            {
                var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) copy.Add(CopyValue(x, map, depth));
                return copy;
            }
            if (t.IsSerializable && depth < 7 && t.GetConstructor(Type.EmptyTypes) != null && !(v is Delegate))
            {
                var copy = Activator.CreateInstance(t);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsInitOnly) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
                return copy;
            }
            return v;
        }

        // ---------- coroutines ----------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, method);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in coroutines.ToArray())
                if (co.owner == owner && which(co))
                {
                    co.done = true;
                    coroutines.Remove(co);
                }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) { coroutines.Remove(co); continue; }
                if (co.owner.destroyed) { co.done = true; coroutines.Remove(co); continue; }
                if (co.atEndOfFrame != endOfFrame) continue;
                if (co.Ready()) Advance(co);
            }
        }

        static void Advance(Coroutine co)
        {
            while (true)
            {
                if (co.done || co.stack.Count == 0) { Finish(co); return; }
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); Finish(co); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                co.Wait(y);
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        // ---------- Invoke ----------

        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
            public float repeat;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.OrderBy(x => x.at).ToArray())
            {
                if (!invokes.Contains(i)) continue;
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (i.at > Time.time + 1e-4f) continue;
                if (i.repeat > 0f) i.at += i.repeat;
                else invokes.Remove(i);
                if (i.repeat > 0f && !i.owner.isActiveAndEnabled) continue;
                Call(i.owner, i.method, null);
            }
        }
    }
}
