// The stand-in's own entry (no Unity type): the player loop that Unity runs. The host calls Run or
// Step to play frames; tests call Reset between cases. It also keeps the live objects, finds Unity's
// messages by name, and runs Invoke timers, coroutines, scene loads and destruction.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<Action> frameHooks = new List<Action>();
        internal static readonly List<Action> resetHooks = new List<Action>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly Dictionary<string, Func<Object>> resources = new Dictionary<string, Func<Object>>();

        /// <summary>Every line written through Debug, oldest first.</summary>
        public static readonly List<string> Log = new List<string>();
        public static event Action<string> Logged;

        class Invocation { public MonoBehaviour owner; public string method; public float at; }

        /// <summary>Forgets every object, timer, scene, resource, pref and log line; PlayerPrefs then
        /// live under the given folder.</summary>
        public static void Reset(string persistentDataPath)
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            foreach (GameObject go in objects) { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); }
            objects.Clear(); behaviours.Clear(); pendingDestroy.Clear(); invokes.Clear(); kept.Clear();
            frameHooks.Clear(); scenes.Clear(); resources.Clear(); Log.Clear();
            Time.Reset();
            Application.persistentDataPath = persistentDataPath;
            Application.isPlaying = true;
            // Reset pins reachability, touches, language and platform to these fixed values, while
            // in Unity they come from the device the game runs on.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Input.touches = new Touch[0];
            Application.systemLanguage = SystemLanguage.English;
            Application.platform = RuntimePlatform.Android;
            foreach (Action hook in resetHooks.ToArray()) hook();
        }

        /// <summary>Says what a scene holds: the scene gets the next build index.</summary>
        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Says what Resources.Load gives for a path that the art or a prefab would hold.</summary>
        public static void RegisterResource(string path, Func<Object> make) => resources[path] = make;

        /// <summary>Plays frames for the given seconds of real time.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            // Frames are played back to back with a fixed step, not paced by the clock as in
            // Unity. The 1e-4 slack keeps float drift from adding a frame: Run(1) at 1/30 plays 30
            // frames, not 31.
            for (float t = 0; t < seconds - 1e-4f; t += deltaTime) Step(deltaTime);
        }

        /// <summary>One frame: Start, Update, Invoke timers, coroutines, tweens, LateUpdate, end of
        /// frame, OnGUI, then the destruction that was asked for.</summary>
        public static void Step(float deltaTime = 1f / 30f)
        {
            Time.Advance(deltaTime);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.isActiveAndEnabled && !mb.started) { mb.started = true; Call(mb, "Start"); }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.isActiveAndEnabled && mb.started) Call(mb, "Update");
            RunInvokes();
            StepCoroutines(false);
            foreach (Action hook in frameHooks.ToArray()) Guard(hook);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.isActiveAndEnabled && mb.started) Call(mb, "LateUpdate");
            StepCoroutines(true);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.isActiveAndEnabled && mb.started) Call(mb, "OnGUI");
            Input.EndFrame();
            GUI.EndFrame();
            foreach (var p in pendingDestroy.ToArray())
                if (p.at <= Time.time) { pendingDestroy.Remove(p); DestroyNow(p.obj); }
        }

        /// <summary>Sends OnApplicationPause to every live behaviour.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray()) Call(mb, "OnApplicationPause", paused);
        }

        /// <summary>Ends the app: OnApplicationQuit, then the prefs are written.</summary>
        public static void Quit()
        {
            // Unlike in Unity, quitting does not go on to disable and destroy the objects, so no
            // OnDisable or OnDestroy follows.
            foreach (MonoBehaviour mb in behaviours.ToArray()) Call(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        internal static IEnumerable<GameObject> AllObjects() => objects.Where(o => !o.destroyed).ToArray();
        internal static void Register(GameObject go) => objects.Add(go);

        /// <summary>Debug may be called from worker threads, as Unity allows.</summary>
        internal static void Write(string line)
        {
            lock (Log) Log.Add(line);
            Logged?.Invoke(line);
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e); }
        }

        /// <summary>Finds a Unity message on the most derived class that declares it, private or not.</summary>
        static MethodInfo Find(Type type, string name, int args)
        {
            if (messages.TryGetValue((type, name + args), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            return messages[(type, name + args)] = found;
        }

        internal static void Call(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = Find(mb.GetType(), name, arg == null ? 0 : 1) ?? (arg == null ? null : Find(mb.GetType(), name, 0));
            if (m == null || mb.destroyed) return;
            // A message that returns an enumerator (IEnumerator Start) runs as a coroutine, as in Unity.
            Guard(() => { if (m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }) is System.Collections.IEnumerator routine) mb.StartCoroutine(routine); });
        }

        internal static void Added(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            if (mb.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.isActiveAndEnabled && !mb.onEnableCalled) { mb.onEnableCalled = true; Call(mb, "OnEnable"); }
        }

        static void Sleep(MonoBehaviour mb, bool stopCoroutines)
        {
            if (stopCoroutines) mb.StopAllCoroutines();
            if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) Wake(mb); else Sleep(mb, false);
        }

        internal static void Activate(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (!mb.destroyed && go.activeInHierarchy) Wake(mb);
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf && child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) Sleep(mb, true);
            foreach (Transform child in go.transform) Deactivate(child.gameObject);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (!(obj is null)) pendingDestroy.Add((obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray().Reverse()) if (!(c is Transform)) DestroyNow(c);
                go.transform.parentTransform?.children.Remove(go.transform);
                go.destroyed = go.transform.destroyed = true;
                objects.Remove(go);
                kept.Remove(go);
            }
            else if (obj is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (c.gameObject.activeInHierarchy) Sleep(mb, true);
                    mb.StopAllCoroutines();
                    CancelInvoke(mb, null);
                    if (mb.awoken) Call(mb, "OnDestroy");
                    behaviours.Remove(mb);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) kept.Add(go.transform.root.gameObject);
        }

        /// <summary>Destroys what is not kept, builds the scene the host registered, then raises
        /// sceneLoaded.</summary>
        internal static SceneManagement.Scene LoadScene(int index)
        {
            // The load is done at once, while Unity's SceneManager.LoadScene finishes on the next
            // frame. An index with no registered scene still destroys what is not kept and makes
            // an active scene with a null name, where Unity would load nothing.
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !kept.Contains(go)) DestroyNow(go);
            var scene = new SceneManagement.Scene(index, index >= 0 && index < scenes.Count ? scenes[index].name : null);
            SceneManagement.SceneManager.active = scene;
            Time.LevelLoaded();
            if (scene.name != null) scenes[index].build?.Invoke();
            return scene;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay) =>
            invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + delay });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.at > Time.time || !invokes.Contains(i)) continue;
                invokes.Remove(i);
                if (i.owner.gameObject.activeInHierarchy) Call(i.owner, i.method);
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                foreach (Coroutine co in mb.coroutines.ToArray())
                    if (!mb.destroyed && co.Ready(endOfFrame)) co.Advance();
        }

        /// <summary>Instantiate: copies the object tree and its components' fields, pointing
        /// references inside the tree at the copies.</summary>
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.isActive = false;
            copy.transform.SetParent(parent, false);
            copy.SetActive(source.activeSelf);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, isActive = false };
            map[source] = copy;
            // Of a RectTransform, only sizeDelta and pivot are copied here, while Unity's
            // Instantiate copies the whole RectTransform.
            if (source.transform is RectTransform rect)
            {
                var r = copy.AddComponent<RectTransform>();
                r.sizeDelta = rect.sizeDelta; r.pivot = rect.pivot;
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
                childCopy.isActive = child.gameObject.activeSelf;
            }
            foreach (MonoBehaviour mb in copy.components.OfType<MonoBehaviour>()) behaviours.Add(mb);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
                {
                    if (f.DeclaringType.Namespace == "UnityEngine" && f.Name != "isEnabled" && !f.Name.EndsWith("k__BackingField")) continue;
                    object v = f.GetValue(from);
                    if (v != null && map.TryGetValue(v, out object mapped)) v = mapped;
                    else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        var arr = (Array)a.Clone();
                        for (int i = 0; i < arr.Length; i++)
                            if (arr.GetValue(i) != null && map.TryGetValue(arr.GetValue(i), out object m)) arr.SetValue(m, i);
                        v = arr;
                    }
                    f.SetValue(to, v);
                }
        }
    }
}
