// A plain stand-in for the Unity engine: the player loop. It keeps the objects of the loaded scene,
// calls the scripts' messages in Unity's order, runs coroutines, destroys objects at the end of the
// frame and swaps scenes. The start program and the tests drive it through the public members here.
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
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        static List<GameObject> building;
        static string pendingScene, asyncScene;
        static AsyncOperation pendingAsync;
        internal static string activeScene = "";
        internal static int frame;

        /// <summary>Exceptions thrown by the game's scripts; each is also printed, as Unity's console does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>The builder makes a scene's objects in code when the scene is loaded.</summary>
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>A prefab that Resources.Load and the data files find by name.</summary>
        public static void RegisterPrefab(string name, Object prefab) { prefabs[name] = prefab; }

        /// <summary>Objects made inside build are prefabs: outside every scene, never called.</summary>
        public static void BuildPrefabs(Action build)
        {
            foreach (GameObject go in Build(build))
            {
                go.pendingBuild = false;
                go.isAsset = true;
                objects.Remove(go);
            }
        }

        /// <summary>Runs one frame: Start, physics, Update, coroutines, LateUpdate, end of frame.</summary>
        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            frame++;
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.live && !mb.started) { mb.started = true; Call(mb, "Start"); }
            }
            // Physics steps once per frame with that frame's delta time, and not at all when the
            // delta is zero, unlike Unity, which steps on a fixed timestep that may run several
            // times or not at all in a frame.
            if (Time.deltaTime > 0) Physics.Step(Time.deltaTime);
            foreach (MonoBehaviour mb in Behaviours()) if (mb.live && mb.started) Call(mb, "Update");
            StepCoroutines(false);
            foreach (MonoBehaviour mb in Behaviours()) if (mb.live && mb.started) Call(mb, "LateUpdate");
            StepCoroutines(true);
            EndOfFrame();
        }

        /// <summary>Quits (every object gets OnDisable and OnDestroy) and forgets every scene, prefab and
        /// timer, so the next scene loaded is a fresh start of the program.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent is null) DestroyNow(go);
            foreach (Object prefab in prefabs.Values) prefab.destroyed = true;
            objects.Clear();
            scenes.Clear();
            prefabs.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            Errors.Clear();
            building = null;
            pendingScene = asyncScene = null;
            pendingAsync = null;
            activeScene = "";
            Physics.Reset();
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            PlayerPrefs.Reload();
        }

        internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(go => !go.destroyed && !go.pendingBuild); }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray()) list.AddRange(go.components.OfType<MonoBehaviour>());
            return list;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (building != null) { go.pendingBuild = true; building.Add(go); }
        }

        static bool InPlay(GameObject go) { return !go.isAsset && !go.pendingBuild && !go.destroyed; }

        static List<GameObject> Build(Action build)
        {
            List<GameObject> outer = building, made = building = new List<GameObject>();
            try { build(); }
            finally { building = outer; }
            return made;
        }

        // ---- messages ----

        internal static MethodInfo FindMessage(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (messages.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            }
            return messages[key] = found;
        }

        internal static void Call(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo method = FindMessage(mb.GetType(), name);
            if (method == null || mb.destroyed) return;
            try
            {
                object result = method.Invoke(mb, method.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine) StartCoroutine(mb, routine, null);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        /// <summary>A message to every script on the object, as collisions and renderers send them.</summary>
        internal static void Send(GameObject go, string name, object arg = null)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) if (mb.awoken) Call(mb, name, arg);
        }

        internal static void LogException(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e);
        }

        // ---- life cycle ----

        static void Activate(GameObject go, bool children)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy || !InPlay(go)) return;
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                if (mb.enabled && !mb.live && go.activeInHierarchy) { mb.live = true; Call(mb, "OnEnable"); }
            }
            // An enabled renderer counts as seen as soon as its object activates, unlike Unity,
            // which sends OnBecameVisible only when a camera renders it.
            if (go.GetComponent<Renderer>() is Renderer r && r.enabled) Send(go, "OnBecameVisible");
            if (!children) return;
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf && InPlay(child.gameObject)) Activate(child.gameObject, true);
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                StopCoroutines(mb, c => true);
                if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
            }
            if (go.GetComponent<Renderer>() is Renderer r && r.enabled) Send(go, "OnBecameInvisible");
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (!InPlay(go)) return;
            bool now = go.activeInHierarchy;
            if (now && !wasActive) Activate(go, true);
            else if (!now && wasActive) Deactivate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !InPlay(mb.gameObject) || !mb.gameObject.activeInHierarchy || !mb.awoken) return;
            if (mb.enabled && !mb.live) { mb.live = true; Call(mb, "OnEnable"); }
            else if (!mb.enabled && mb.live) { mb.live = false; Call(mb, "OnDisable"); }
        }

        internal static void RendererChanged(Renderer r)
        {
            // Turning a renderer on or off sends the visibility message at once, with no camera
            // involved, unlike Unity, which ties these messages to what cameras see.
            if (InPlay(r.gameObject) && r.gameObject.activeInHierarchy) Send(r.gameObject, r.enabled ? "OnBecameVisible" : "OnBecameInvisible");
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb) || !InPlay(c.gameObject) || !c.gameObject.activeInHierarchy) return;
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && !mb.live && !mb.destroyed) { mb.live = true; Call(mb, "OnEnable"); }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy || !InPlay(owner.gameObject))
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, root = routine, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, owner) && which(co)) co.done = true;
        }

        static void Advance(Coroutine co)
        {
            co.lastFrame = frame;
            while (!co.done)
            {
                if (co.stack.Count == 0) { co.done = true; return; }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = top.Current;
                if (co.wait is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                bool ready;
                // A WaitForEndOfFrame resumes right after the LateUpdate pass of the same frame,
                // with no rendering in between, and before the deferred destroys run.
                if (co.wait is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame || co.lastFrame == frame) ready = false;
                else if (co.wait is WaitForSeconds) ready = Time.time >= co.resumeAt;
                else if (co.wait is AsyncOperation op) ready = op.isDone;
                else if (co.wait is Coroutine inner) ready = inner.done;
                else ready = true;
                if (ready) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- instantiate and destroy ----

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var made = new List<GameObject>();
            GameObject root = CloneTree(source, null, map, made);
            foreach (var pair in map.ToArray()) if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            root.name = source.name + "(Clone)";
            if (!(parent is null)) root.transform.SetParent(parent, false);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            if (building == null)
            {
                foreach (GameObject go in made) go.pendingBuild = false;
                if (root.activeInHierarchy) Activate(root, true);
            }
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, GameObject parent, Dictionary<object, object> map, List<GameObject> made)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, pendingBuild = true };
            go.activeSelfFlag = source.activeSelfFlag;
            made.Add(go);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform) && !c.destroyed) map[c] = go.AddComponentQuietly(c.GetType());
            }
            if (!(parent is null))
            {
                go.transform.m_Parent = parent.transform;
                parent.transform.children.Add(go.transform);
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go, map, made);
            return go;
        }

        /// <summary>Copies what Unity serializes: public and [SerializeField] fields, and the engine's own state.</summary>
        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    bool engine = t.Assembly == typeof(Object).Assembly;
                    if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    if (TryCopyValue(f.GetValue(source), engine, map, out object value)) f.SetValue(target, value);
                }
            }
        }

        static bool TryCopyValue(object value, bool engine, Dictionary<object, object> map, out object copy)
        {
            copy = value;
            if (value == null || value is string || value is ValueType) return true;
            if (value is Object o) { if (map.TryGetValue(o, out object mapped)) copy = mapped; return true; }
            if (value is IList list)
            {
                Type type = value.GetType();
                IList result = type.IsArray ? Array.CreateInstance(type.GetElementType(), list.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < list.Count; i++)
                {
                    TryCopyValue(list[i], engine, map, out object item);
                    if (type.IsArray) result[i] = item; else result.Add(item);
                }
                copy = result;
                return true;
            }
            if (value.GetType().IsSerializable && !(value is Delegate))
            {
                copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                return true;
            }
            return engine;
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj is null || obj.destroyed) return;
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, delay > 0 ? Time.time + delay : float.MinValue));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (InPlay(go) && go.activeInHierarchy) Deactivate(go);
                CallOnDestroy(go);
                go.transform.parent?.children.Remove(go.transform);
                go.transform.m_Parent = null;
                MarkDestroyed(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, co => true);
                    if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void CallOnDestroy(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                StopCoroutines(mb, co => true);
                if (mb.awoken) Call(mb, "OnDestroy");
            }
            foreach (Transform child in go.transform.children.ToArray()) CallOnDestroy(child.gameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        // ---- end of frame and scenes ----

        static void EndOfFrame()
        {
            var due = destroyQueue.Where(d => d.Value <= Time.time).ToList();
            destroyQueue.RemoveAll(d => d.Value <= Time.time);
            foreach (var d in due) DestroyNow(d.Key);

            if (pendingAsync != null)
            {
                if (pendingAsync.progress >= 0.9f)
                {
                    AsyncOperation op = pendingAsync;
                    pendingAsync = null;
                    SwapScene(asyncScene);
                    op.progress = 1f;
                    op.isDone = true;
                }
                else pendingAsync.progress = Math.Min(0.9f, pendingAsync.progress + 0.3f);
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                SwapScene(name);
            }
        }

        internal static void LoadScene(string name) { pendingScene = name; }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            asyncScene = name;
            return pendingAsync = new AsyncOperation();
        }

        static void SwapScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                LogException(new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings."));
                return;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent is null && !go.dontDestroy) DestroyNow(go);
            }
            activeScene = name;
            List<GameObject> made = Build(build);
            foreach (GameObject go in made) go.pendingBuild = false;
            foreach (GameObject go in made) if (!go.destroyed && go.activeInHierarchy) Activate(go, false);
        }
    }
}
