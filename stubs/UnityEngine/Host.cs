// Stand-in for the Unity engine's player loop and scene loading (not the engine): the host's part,
// with which the example and the tests play Unity's role.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Seconds that one frame moves time.</summary>
        public const float FrameTime = 0.02f;

        /// <summary>Where the next frame's OnGUI sees a click.</summary>
        internal static Vector2? guiClick;

        /// <summary>Starts afresh: no objects, assets, scenes, preferences or input.</summary>
        public static void Reset()
        {
            scene.Clear(); destroyQueue.Clear(); invokes.Clear(); loads.Clear(); assets.Clear(); sceneBuilders.Clear();
            PlayerPrefs.values.Clear(); Input.axes.Clear();
            Time.time = 0;
            EventSystem.current = new EventSystem();
            Application.version = "1.0";
            GUI.skin = null;
        }

        /// <summary>One frame: Start, Update, OnGUI, due Invokes, scene loads, then the Destroys.</summary>
        public static void Frame()
        {
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            // OnGUI runs once per frame here, while Unity calls it once for each GUI event,
            // several times a frame.
            foreach (string message in new[] { "Start", "Update", "OnGUI" })
                foreach (Behaviour b in scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().ToList())
                {
                    if (!b || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                    if (message == "Start") { if (!b.started) { b.started = true; Send(b, message); } }
                    else Send(b, message);
                }
            guiClick = null;
            foreach (var due in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(due);
                if (due.target) Send(due.target, due.method);
            }
            foreach (AsyncOperation op in loads.Where(o => o.allowSceneActivation).ToList())
            {
                loads.Remove(op);
                sceneBuilders[op.sceneName]();
                op.progress = 1;
                op.isDone = true;
            }
            foreach (Object o in destroyQueue.ToList())
                if (o is GameObject go && go) Kill(go);
            destroyQueue.Clear();
        }

        /// <summary>Runs frames until the condition holds, at most limit of them; says whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, int limit = 2000)
        {
            for (int i = 0; i < limit && !condition(); i++) Frame();
            return condition();
        }

        /// <summary>A click on a button, as the input module makes it.</summary>
        public static void Click(Button button)
        {
            if (!button.interactable || !button.gameObject.activeInHierarchy) return;
            EventSystem.current.currentSelectedGameObject = button.gameObject;
            button.onClick.Invoke();
        }

        /// <summary>A click at a screen point, seen by OnGUI in the next frame.</summary>
        public static void ClickGUI(Vector2 point)
        {
            guiClick = point;
            Frame();
        }

        public static void SetAxis(string axisName, float value) => Input.axes[axisName] = value;

        /// <summary>
        /// An object with the component, its public reference fields of engine types filled with fresh
        /// child objects (a Button with an Image and a Text child), arrays and lists holding items of
        /// them, as a scene or prefab file would. It wakes when active.
        /// </summary>
        public static T Load<T>(bool active = true, int items = 2) where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            go.active = false;
            var c = go.AddComponent<T>();
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object v = Make(f.FieldType, go.transform, f.Name, items);
                if (v != null) f.SetValue(c, v);
            }
            go.SetActive(active);
            return c;
        }

        static bool Fillable(Type t) =>
            t.Assembly == typeof(Host).Assembly && typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Object);

        static object Make(Type t, Transform parent, string name, int items)
        {
            Type item = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (item != null)
            {
                if (!Fillable(item)) return null;
                IList list = t.IsArray ? Array.CreateInstance(item, items) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items; i++)
                    if (t.IsArray) list[i] = Make(item, parent, name + i, 0); else list.Add(Make(item, parent, name + i, 0));
                return list;
            }
            if (!Fillable(t)) return null;
            if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject)) return Activator.CreateInstance(t);
            var child = new GameObject(name);
            child.transform.SetParent(parent);
            if (t == typeof(GameObject)) return child;
            if (typeof(Transform).IsAssignableFrom(t)) return child.transform;
            Component c = child.AddComponent(t);
            if (c is Button)
            {
                child.AddComponent(typeof(Image));
                var label = new GameObject("Text");
                label.transform.SetParent(child.transform);
                label.AddComponent<Text>();
            }
            return c;
        }

        /// <summary>Registers an object as the asset at a Resources path; it takes no part in frames.</summary>
        public static void Register(string path, GameObject asset)
        {
            asset.isAsset = true;
            asset.active = true;
            assets[path] = asset;
        }

        /// <summary>Registers what builds the named scene when it loads.</summary>
        public static void RegisterScene(string sceneName, Action build) => sceneBuilders[sceneName] = build;

        internal static void Send(Component c, string message)
        {
            var key = (c.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = c.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = m;
            }
            // The return value is dropped, so a Start that returns IEnumerator does not run as a
            // coroutine here, as it would in Unity.
            try { m?.Invoke(c, null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            // OnEnable goes even to a Behaviour whose enabled is false, unlike Unity, which sends
            // it only to enabled ones.
            Send(c, "OnEnable");
        }

        internal static void Activate(GameObject go, bool on)
        {
            foreach (Component c in go.components.ToArray())
                if (on) Wake(c); else if (c.awoken) Send(c, "OnDisable");
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject, on);
        }

        static void Kill(GameObject go)
        {
            if (go.activeInHierarchy) Activate(go, false);
            go.transform.SetParent(null);
            Bury(go);
        }

        static void Bury(GameObject go)
        {
            foreach (Component c in go.components)
                if (c.awoken) Send(c, "OnDestroy");
            go.destroyed = true;
            scene.Remove(go);
            foreach (Transform child in go.transform.children.ToArray()) Bury(child.gameObject);
        }

        /// <summary>Instantiate: a deep copy of the tree whose fields that point into it point at the copies.</summary>
        internal static T Copy<T>(T original, Transform parent, Vector3? position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
            GameObject copy = Clone(root, map);
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(c);
                        // Only fields holding a single Object or a UnityEvent are remapped or
                        // copied; lists, arrays and other reference values stay shared with the
                        // original, whereas Unity's Instantiate gives the copy its own serialized
                        // ones.
                        if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                        else if (v is UnityEventBase e) f.SetValue(c, e.Copy());
                    }
            copy.transform.SetParent(parent);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation;
            }
            if (copy.activeInHierarchy) Activate(copy, true);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { active = source.active };
            Transform from = source.transform, to = go.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            ((RectTransform)to).sizeDelta = ((RectTransform)from).sizeDelta;
            map[source] = go;
            map[from] = to;
            foreach (Component c in source.components.Skip(1))
            {
                // ShallowCopy carries over every field, private ones too, where Unity copies only
                // serialized fields.
                var copy = (Component)c.ShallowCopy();
                copy.go = go;
                copy.awoken = copy.started = false;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in from.children)
                Clone(child.gameObject, map).transform.SetParent(to);
            return go;
        }
    }
}
