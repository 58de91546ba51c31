// Stand-in for the Unity engine's player loop, driven by the host program: the build list, scene
// loading, frames, messages found by name, coroutines and InvokeRepeating. No renderer, no physics,
// no sound device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        static (string name, Action build)[] buildList = new (string, Action)[0];
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool building;
        internal static int activeScene;
        internal static AsyncOperation loading;

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float next;
            public float rate;
        }

        /// <summary>Set by Application.Quit; the host saves PlayerPrefs and ends.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>The live objects of the loaded scenes, active or not, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(go => !go.destroyed && !go.transform.root.gameObject.isPrefab).ToList();

        internal static string SceneName(int index) => buildList[index].name;

        internal static int SceneIndex(string name) => Array.FindIndex(buildList, scene => scene.name == name);

        /// <summary>
        /// A fresh start: every object is destroyed (DontDestroyOnLoad ones too), time and the
        /// library stand-ins are reset, PlayerPrefs are read from the file (empty when null), and
        /// scene 0 of the build list is loaded.
        /// </summary>
        public static void Start(string prefsFile, params (string name, Action build)[] scenes)
        {
            foreach (GameObject go in objects.ToList())
            {
                if (go.transform.parent == null)
                    DestroyNow(go);
            }
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            loading = null;
            QuitRequested = false;
            Time.Reset();
            AudioListener.volume = 1f;
            AudioListener.pause = false;
            Firebase.Messaging.FirebaseMessaging.Reset();
            Firebase.RemoteConfig.FirebaseRemoteConfig.Reset();
            buildList = scenes;
            PlayerPrefs.Load(prefsFile);
            LoadNow(0);
        }

        /// <summary>A GameObject outside the scene: never found and never woken, only copied.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.isPrefab = true;
            return go;
        }

        /// <summary>
        /// Each call is one frame, with no FixedUpdate, physics step or rendering as in Unity:
        /// Start for behaviours not yet started, Update, coroutines resuming next frame or after
        /// WaitForSeconds, InvokeRepeating, LateUpdate, WaitForEndOfFrame coroutines, then deferred
        /// destroys and the scene load.
        /// </summary>
        public static void Step(float delta)
        {
            Time.Advance(delta);
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (Runs(mb) && !mb.started)
                {
                    mb.started = true;
                    // A Start declared as IEnumerator only returns an iterator here, and nothing
                    // runs it; Unity would run it as a coroutine.
                    Call(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (Runs(mb) && mb.started)
                    Call(mb, "Update");
            }
            RunCoroutines(false);
            RunInvokes();
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (Runs(mb) && mb.started)
                    Call(mb, "LateUpdate");
            }
            RunCoroutines(true);

            // Destroyed objects and components go at the end of the frame without any OnDestroy
            // call, which Unity would make.
            foreach (Object obj in destroyQueue.ToList())
            {
                if (obj is GameObject go)
                    DestroyNow(go);
                else
                    DestroyNow((Component)obj);
            }
            destroyQueue.Clear();

            AsyncOperation op = loading;
            if (op != null)
            {
                // The load moves 0.3 a frame and holds at 0.9 until allowSceneActivation is set:
                // from 0 it reaches 0.9 after three frames and loads in the fourth at the
                // earliest, a fixed pace where Unity's follows the real loading.
                if (op.progress < 0.9f)
                {
                    op.progress = Math.Min(0.9f, op.progress + 0.3f);
                }
                else if (op.allowSceneActivation)
                {
                    loading = null;
                    LoadNow(op.sceneIndex);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
        }

        /// <summary>Sends a message to every awake behaviour of the active objects.</summary>
        public static void Broadcast(string message, object value)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy)
                    Call(mb, message, value);
            }
        }

        /// <summary>OnCollisionEnter to both objects, as physics would, touching halfway between them.</summary>
        public static void Collide(GameObject a, GameObject b)
        {
            // Physics would find real contacts; here there is one point halfway between the two
            // positions, and no OnCollisionStay or OnCollisionExit follows.
            Vector3 point = (a.transform.position + b.transform.position) / 2f;
            Send(a, "OnCollisionEnter", new Collision(b, point));
            Send(b, "OnCollisionEnter", new Collision(a, point));
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        static bool Runs(MonoBehaviour mb)
        {
            return mb.awoken && mb.enabled && !mb.destroyed && !mb.pendingDestroy && mb.gameObject.activeInHierarchy;
        }

        internal static void RequestLoad(AsyncOperation op)
        {
            loading = op;
        }

        static void LoadNow(int index)
        {
            foreach (GameObject go in objects.ToList())
            {
                if (go.transform.parent == null && !go.dontDestroyOnLoad)
                    DestroyNow(go);
            }
            activeScene = index;
            int first = objects.Count;
            building = true;
            try
            {
                buildList[index].build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.Skip(first).ToList())
            {
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!mb.awoken && !mb.destroyed && go.activeInHierarchy)
                        Wake(mb);
                }
            }
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        static void Wake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && mb.gameObject.activeInHierarchy)
                Call(mb, "OnEnable");
        }

        internal static void Added(Component component)
        {
            if (!building && component is MonoBehaviour mb && mb.gameObject.activeInHierarchy)
                Wake(mb);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (building || !mb.awoken || !mb.gameObject.activeInHierarchy)
                return;
            Call(mb, mb.enabled ? "OnEnable" : "OnDisable");
        }

        /// <summary>The object and its children went live or stopped being so.</summary>
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (building)
                return;
            if (nowActive)
            {
                Activate(go);
                return;
            }
            foreach (GameObject child in Tree(go))
            {
                foreach (MonoBehaviour mb in child.components.OfType<MonoBehaviour>())
                {
                    if (mb.awoken && mb.enabled)
                        Call(mb, "OnDisable");
                    StopCoroutines(mb, null);
                }
            }
        }

        static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.destroyed || !go.activeInHierarchy)
                    continue;
                if (!mb.awoken)
                    Wake(mb);
                else if (mb.enabled)
                    Call(mb, "OnEnable");
            }
            foreach (Transform child in go.transform.children.ToList())
                Activate(child.gameObject);
        }

        /// <summary>The object and those of its children that are active themselves.</summary>
        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    foreach (GameObject inner in Tree(child.gameObject))
                        yield return inner;
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj.pendingDestroy)
                return;
            obj.pendingDestroy = true;
            destroyQueue.Add(obj);
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
                return;
            if (go.activeInHierarchy)
                ActiveChanged(go, false);
            foreach (GameObject inner in AllOf(go).ToList())
            {
                inner.destroyed = true;
                foreach (Component component in inner.components)
                    component.destroyed = true;
                objects.Remove(inner);
            }
            go.transform.Attach(null);
        }

        static IEnumerable<GameObject> AllOf(GameObject go)
        {
            return new[] { go }.Concat(go.transform.children.SelectMany(child => AllOf(child.gameObject)));
        }

        static void DestroyNow(Component component)
        {
            if (component.destroyed)
                return;
            if (component is MonoBehaviour mb)
            {
                if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy)
                    Call(mb, "OnDisable");
                StopCoroutines(mb, null);
            }
            component.destroyed = true;
            component.gameObject.components.Remove(component);
        }

        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component component in map.Values.OfType<Component>())
                Remap(component, map);
            if (!building)
                Activate(copy);
            return copy;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.tag = source.tag;
            go.active = source.active;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component component in source.components)
            {
                if (component is Transform || component.destroyed)
                    continue;
                Component clone = component.Clone(go);
                go.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, map).transform.Attach(go.transform);
            return go;
        }

        /// <summary>References into the copied tree point at the copy, as the engine's Instantiate does.</summary>
        static void Remap(Component component, Dictionary<Object, Object> map)
        {
            for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(component);
                    if (value is Object reference && map.TryGetValue(reference, out Object mapped))
                    {
                        field.SetValue(component, mapped);
                    }
                    else if (value is Object[] array && array.Any(item => item is object && map.ContainsKey(item)))
                    {
                        Object[] copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            if (copy[i] is object && map.TryGetValue(copy[i], out Object item))
                                copy[i] = item;
                        }
                        field.SetValue(component, copy);
                    }
                }
            }
        }

        internal static T[] FindObjectsOfType<T>() where T : Object
        {
            return objects.Where(go => go.activeInHierarchy && !go.destroyed)
                .SelectMany(go => go.components.OfType<T>())
                .Where(found => !found.destroyed)
                .ToArray();
        }

        /// <summary>Calls the method of that name, whatever its visibility; false when there is none.</summary>
        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo method = Method(mb.GetType(), name, args.Length);
            if (method == null)
                return null;
            try
            {
                return method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        static MethodInfo Method(Type type, string name, int argumentCount)
        {
            if (methods.TryGetValue((type, name, argumentCount), out MethodInfo found))
                return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argumentCount);
            }
            methods[(type, name, argumentCount)] = found;
            return found;
        }

        /// <summary>To every behaviour of the object, disabled ones too; false when none has the method.</summary>
        internal static bool Send(GameObject go, string name, params object[] args)
        {
            bool received = false;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (Method(mb.GetType(), name, args.Length) != null)
                {
                    received = true;
                    Call(mb, name, args);
                }
            }
            return received;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
                co.done = true;
            if (co.done)
                return;
            object yielded = co.routine.Current;
            // Any other yielded value, such as a Coroutine, an IEnumerator or an AsyncOperation,
            // only waits one frame here; Unity would wait for it to finish.
            co.endOfFrame = yielded is WaitForEndOfFrame;
            co.resumeFrame = co.endOfFrame ? Time.frameCount : Time.frameCount + 1;
            co.resumeTime = yielded is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.endOfFrame != endOfFrame || co.resumeFrame > Time.frameCount || Time.time < co.resumeTime)
                    continue;
                if (!Object.Alive(co.owner) || !co.owner.gameObject.activeInHierarchy)
                    co.done = true;
                else
                    Advance(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == owner && (name == null || co.name == name))
                    co.done = true;
            }
        }

        internal static void InvokeRepeating(MonoBehaviour owner, string method, float time, float repeatRate)
        {
            // A method that does not exist is passed over without a word when its time comes;
            // Unity logs that it couldn't be called.
            invokes.Add(new Invocation { owner = owner, method = method, next = Time.time + time, rate = repeatRate });
        }

        static void RunInvokes()
        {
            invokes.RemoveAll(invocation => !Object.Alive(invocation.owner));
            foreach (Invocation invocation in invokes.ToList())
            {
                if (Time.time >= invocation.next)
                {
                    invocation.next += invocation.rate;
                    Call(invocation.owner, invocation.method);
                }
            }
        }
    }
}
