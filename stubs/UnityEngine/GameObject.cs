// Stand-in for the Unity engine (UnityEngine.CoreModule): GameObject, Component, Behaviour, MonoBehaviour.
// A plain stand-in, not the engine: only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool isAsset;
        internal bool persistent;
        readonly RectTransform tr;
        string tagName = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            base.name = name;
            // Each object here gets a RectTransform, whereas Unity gives a new GameObject a plain
            // Transform and uses RectTransform only for UI objects.
            tr = new RectTransform();
            tr.go = this;
            components.Add(tr);
            Engine.Register(this);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// This stub keeps any int, whereas Unity rejects a layer outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// This stub stores any string, whereas Unity throws when the tag has not been defined in
        /// the tag manager.
        /// </summary>
        public string tag { get { return tagName; } set { tagName = value; } }
        /// <summary>
        /// This stub always gives the active scene, whereas Unity gives the scene the object
        /// belongs to.
        /// </summary>
        public Scene scene { get { return SceneManager.GetActiveScene(); } }
        public bool activeSelf { get { return activeFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; t != null; t = t.parent)
                    if (!t.go.activeFlag) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            Engine.ActiveChanged(this, was);
        }

        public bool CompareTag(string tag) { return tagName == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (var c in components)
                if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
                if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            foreach (var g in tr.Walk(includeInactive))
                list.AddRange(g.GetComponents<T>());
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parent)
            {
                var c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                    any |= Engine.Send(mb, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        public static GameObject Find(string name)
        {
            foreach (var g in Engine.Live())
                if (g.activeInHierarchy && g.tr.Matches(name)) return g;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined just finds nothing here and gives null, whereas Unity
            // throws.
            foreach (var g in Engine.Live())
                if (g.activeInHierarchy && g.tagName == tag) return g;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            // A tag that is not defined gives an empty array here, whereas Unity throws.
            foreach (var g in Engine.Live())
                if (g.activeInHierarchy && g.tagName == tag) list.Add(g);
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; } }

        public bool CompareTag(string tag) { return go.CompareTag(tag); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return enabledFlag && go != null && go.activeInHierarchy; } }

        internal void SetEnabledQuiet(bool value) { enabledFlag = value; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enableCalled;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.CancelInvokes(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
