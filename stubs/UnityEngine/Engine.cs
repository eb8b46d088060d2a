// Stand-in for the Unity engine (headless): the player loop, scene loading, Instantiate and Destroy.
// Engine is the stand-in's own entry for the host: register scenes, load the first, run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<MonoBehaviour> toWake = new List<MonoBehaviour>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<Type, MethodInfo>[] messages = { new Dictionary<Type, MethodInfo>(), new Dictionary<Type, MethodInfo>(), new Dictionary<Type, MethodInfo>(), new Dictionary<Type, MethodInfo>() };
        static readonly string[] messageNames = { "Awake", "Start", "Update", "OnDestroy" };
        static string sceneToLoad;
        static bool loadingScene;
        internal static bool buildingAsset;

        public static int frameCount { get; private set; }
        public static string activeSceneName { get; private set; }

        /// <summary>The host registers how each scene is built, as the engine would load it.</summary>
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Every live object that is not an asset, in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects { get { return gameObjects.Where(g => !g.destroyed && !g.asset).ToList(); } }

        /// <summary>Ends everything, kept objects too, and clears the engine's state.</summary>
        public static void Reset()
        {
            foreach (GameObject g in gameObjects.ToList())
                if (!g.asset)
                    DestroyNow(g);
            gameObjects.RemoveAll(g => !g.asset);
            coroutines.Clear();
            toWake.Clear();
            toDestroy.Clear();
            sceneToLoad = null;
            activeSceneName = null;
            Input.Clear();
            Application.isQuitting = false;
        }

        public static void LoadScene(string name)
        {
            sceneToLoad = name;
            ApplySceneLoad();
        }

        internal static void RequestScene(string name) { sceneToLoad = name; }

        /// <summary>One frame: Start, Update, coroutines, then destruction and scene loads.</summary>
        public static void RunFrame()
        {
            frameCount++;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> behaviours = Behaviours().ToList();
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started && b.awoken && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    Send(b, 1);
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started && b.isActiveAndEnabled && !b.destroyed)
                    Send(b, 2);
            }
            bool progressed = true;
            while (progressed)
            {
                progressed = false;
                foreach (Coroutine c in coroutines.ToList())
                    progressed |= !c.done && c.Step();
                coroutines.RemoveAll(c => c.done);
            }
            Input.EndFrame();
            DestroyPending();
            ApplySceneLoad();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return gameObjects.Where(g => !g.destroyed && !g.asset).SelectMany(g => g.components.OfType<MonoBehaviour>());
        }

        static void ApplySceneLoad()
        {
            if (sceneToLoad == null)
                return;
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject g in gameObjects.ToList())
                if (!g.destroyed && !g.asset && !g.keptOnLoad && g.transform.parent == null)
                    DestroyNow(g);
            gameObjects.RemoveAll(g => g.destroyed);
            activeSceneName = name;
            loadingScene = true;
            try { scenes[name](); }
            finally { loadingScene = false; }
            foreach (MonoBehaviour b in toWake.ToList())
                Wake(b);
        }

        static void Send(MonoBehaviour behaviour, int message)
        {
            Type type = behaviour.GetType();
            MethodInfo method;
            if (!messages[message].TryGetValue(type, out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(messageNames[message], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[message][type] = method;
            }
            if (method != null)
            {
                try { method.Invoke(behaviour, null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }

        internal static void Added(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour == null || component.gameObject.asset)
                return;
            if (loadingScene || !component.gameObject.activeInHierarchy)
                toWake.Add(behaviour);
            else
                Wake(behaviour);
        }

        static void Wake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken || behaviour.destroyed || !behaviour.gameObject.activeInHierarchy)
                return;
            toWake.Remove(behaviour);
            behaviour.awoken = true;
            Send(behaviour, 0);
        }

        internal static void WakeHierarchy(GameObject gameObject)
        {
            if (loadingScene || gameObject.asset)
                return;
            foreach (MonoBehaviour b in Hierarchy(gameObject).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                Wake(b);
        }

        static IEnumerable<GameObject> Hierarchy(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
                foreach (GameObject g in Hierarchy(child.gameObject))
                    yield return g;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? ((Component)target).gameObject;
            g.keptOnLoad = true;
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !toDestroy.Contains(obj))
                toDestroy.Add(obj);
        }

        static void DestroyPending()
        {
            foreach (Object obj in toDestroy.ToList())
                DestroyNow(obj);
            toDestroy.Clear();
            gameObjects.RemoveAll(g => g.destroyed);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            GameObject g = obj as GameObject;
            if (g == null)
            {
                Component c = (Component)obj;
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.awoken)
                    Send(b, 3);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (GameObject each in Hierarchy(g).ToList())
            {
                foreach (MonoBehaviour b in each.components.OfType<MonoBehaviour>().ToList())
                    if (b.awoken)
                        Send(b, 3);
                each.destroyed = true;
                foreach (Component c in each.components)
                    c.destroyed = true;
            }
            g.transform.SetParent(null, false);
        }

        /// <summary>
        /// A copy of the whole hierarchy: each component's public and [SerializeField] fields are
        /// copied, references inside the copied hierarchy pointing at the copies, lists and arrays
        /// as new ones. The copy is then woken like a new object.
        /// </summary>
        internal static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool previous = buildingAsset;
            buildingAsset = true;
            GameObject copy;
            try { copy = CopyHierarchy(source, null, map); }
            finally { buildingAsset = previous; }
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component)
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
            foreach (GameObject g in Hierarchy(copy))
                g.asset = false;
            foreach (GameObject g in Hierarchy(copy).ToList())
                foreach (Component c in g.components.ToList())
                    Added(c);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeSelf_ = source.activeSelf_;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                cc.gameObject_ = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            RectTransform from = (RectTransform)source.transform;
            RectTransform to = (RectTransform)copy.transform;
            to.anchoredPosition = from.anchoredPosition;
            to.sizeDelta = from.sizeDelta;
            to.anchorMin = from.anchorMin;
            to.anchorMax = from.anchorMax;
            to.pivot = from.pivot;
            to.localScale = from.localScale;
            if (parent != null)
                to.SetParent(parent, false);
            foreach (Transform child in source.transform.children)
                CopyHierarchy(child.gameObject, to, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public fields marked [NonSerialized] are copied here too, while Unity's
                    // Instantiate leaves them as the new component's constructor set them.
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                        continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
            if (from is Behaviour)
                ((Behaviour)to).enabled = ((Behaviour)from).enabled;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
                return map.ContainsKey(o) ? map[o] : o;
            UnityEngine.Events.UnityEventBase unityEvent = value as UnityEngine.Events.UnityEventBase;
            if (unityEvent != null)
                return unityEvent.Copy(target => target is Object && map.ContainsKey((Object)target) ? map[(Object)target] : target);
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            // Any other reference is handed over as is, so a plain [Serializable] class or a
            // dictionary held in a field becomes one object shared by original and copy; Unity
            // gives the copy its own instance of a serializable class and does not copy
            // dictionaries at all.
            return value;
        }
    }
}
