// Stand-in for the Unity engine (UnityEngine): the host's side of the engine and its frame loop. Unity
// itself is not rebuilt; this plain stand-in lets the game's scripts run.
//
// How a host (example/, the tests, other stand-ins) drives it:
//   EngineHost.AddScene("Intro", () => { GameObject go = new GameObject("SceneLoader"); ... });
//       The scene table, in build order. Application.LoadLevel(name) destroys every root object that was
//       not kept with DontDestroyOnLoad, then runs the scene's builder. What the builder makes wakes up
//       (Awake, OnEnable) only after it returns, as a loaded scene does; before that, each public or
//       [SerializeField] field that it left empty gets what the scene file would have held: a blank
//       placeholder for a GameObject, component or asset (a child object named after the field), "" for a
//       string, an empty array or list.
//   EngineHost.AddResource("HUDText", () => { GameObject prefab = new GameObject("HUDText"); ...; return prefab; });
//       The Resources table: Resources.Load(path) builds the entry once, on first use. Objects made there
//       are assets (prefabs): outside the scene, never woken; Instantiate copies them into the scene.
//       A path with no entry loads the text file of that name in the Resources folder shipped beside the
//       build as a TextAsset, or else null, as in Unity.
//   EngineHost.Start("FetchOBB")            loads the first scene at once.
//   EngineHost.RunFrame(), RunFrames(n), RunFor(seconds)
//       one frame is frameTime seconds of game time: Start, FixedUpdate, Update, Invoke, coroutines,
//       the engine's own work (a nav agent's step, then the trigger boxes' OnTriggerEnter/Stay/Exit for the
//       colliders whose object stands inside them), LateUpdate, end-of-frame coroutines, then Destroy and a
//       pending LoadLevel.
//   EngineHost.Tap("LoadScene.OnClick")     sends OnClick to the GameObject of the first active LoadScene
//       component, as a button sends its message (through tapHandler when a UI kit set one); false when
//       there is none. EngineHost.Tap(gameObject, "OnClick") does the same for a given object.
//   EngineHost.Touch(gameObject)            the player touches a world object: the mouse button is down the next
//       frame and up the one after, and a ray cast then hits the object (if its layer is in the mask).
//   EngineHost.Pause(bool), EngineHost.Quit()   OnApplicationPause, OnApplicationQuit (hasQuit is then true).
//   EngineHost.KeyUp(KeyCode.Escape)        a frame in which that key is released (Input.GetKeyUp).
// Debug.Log and its kin write to the console.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Seconds of game time that one frame lasts.</summary>
        public static float frameTime = 1f / 30;

        public static bool hasQuit;

        /// <summary>Takes a tap's OnClick when set: a UI kit's input (NGUI's UICamera) presses, releases and clicks.</summary>
        public static Action<GameObject> tapHandler;

        public static void AddScene(string name, Action build)
        {
            Scene.sceneOrder.Add(name);
            Scene.scenes[name] = build;
        }

        public static void AddResource(string path, Func<Object> make)
        {
            Scene.resourceMakers[path] = make;
        }

        public static void Start(string firstScene)
        {
            Scene.LoadNow(firstScene);
        }

        public static void RunFrame()
        {
            Scene.Frame();
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !hasQuit; i++)
            {
                Scene.Frame();
            }
        }

        public static void RunFor(float seconds)
        {
            RunFrames(Mathf.CeilToInt(seconds / frameTime));
        }

        /// <summary>The player touches the object in the world: the next frame presses on it, the one after releases.</summary>
        public static void Touch(GameObject target)
        {
            Input.touched = target;
            Input.touchFrame = Time.frameCount + 1;
        }

        /// <summary>"Component.Method": the method is sent to the first active object holding that component.</summary>
        public static bool Tap(string target)
        {
            int dot = target.LastIndexOf('.');
            if (dot <= 0)
            {
                return false;
            }
            string componentName = target.Substring(0, dot);
            foreach (GameObject go in Scene.Objects())
            {
                if (go.activeInHierarchy && go.components.Exists(c => c.GetType().Name == componentName || c.GetType().FullName == componentName))
                {
                    Tap(go, target.Substring(dot + 1));
                    return true;
                }
            }
            return false;
        }

        /// <summary>Sends the method to the object, as a button sends its message: OnClick through tapHandler when a UI kit set one.</summary>
        public static void Tap(GameObject go, string method)
        {
            if (method == "OnClick" && tapHandler != null)
            {
                tapHandler(go);
            }
            else
            {
                go.SendMessage(method);
            }
        }

        public static void Pause(bool paused)
        {
            Scene.SendToAll("OnApplicationPause", paused);
            if (paused)
            {
                PlayerPrefs.Save();
            }
        }

        public static void KeyUp(KeyCode key)
        {
            Input.keyUp = key;
            RunFrame();
            Input.keyUp = KeyCode.None;
        }

        public static void Quit()
        {
            if (!hasQuit)
            {
                Scene.SendToAll("OnApplicationQuit", null);
                PlayerPrefs.Save();
                hasQuit = true;
            }
        }
    }

    /// <summary>The engine's inside: the scene's objects, waking them, messages, coroutines, Invoke, Destroy, loading.</summary>
    internal static class Scene
    {
        internal class Invocation
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal float due;
            internal float repeatRate;
        }

        enum Phase { Between, Fixed, Update, Late, EndOfFrame }

        internal static readonly List<string> sceneOrder = new List<string>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Func<Object>> resourceMakers = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();

        internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static string loadedLevelName = "";
        internal static string pendingLoad;
        internal static AsyncOperation pendingAsync;
        internal static int buildingAsset;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<GameObject> built = new List<GameObject>();
        static int building;
        static Phase phase;
        static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        #region Objects

        internal static void Register(GameObject go)
        {
            if (!go.isAsset)
            {
                objects.Add(go);
            }
            if (building > 0)
            {
                built.Add(go);
            }
        }

        /// <summary>The scene's objects, in the order they were made.</summary>
        internal static List<GameObject> Objects()
        {
            return objects.FindAll(go => !go.destroyed);
        }

        /// <summary>The colliders that touch a trigger box, as of the last frame.</summary>
        static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        /// <summary>
        /// A collider touches a trigger box while its object's position lies inside the box; both objects get
        /// OnTriggerEnter when that starts, OnTriggerStay while it lasts and OnTriggerExit when it ends.
        /// </summary>
        static void Triggers(List<Behaviour> engineParts)
        {
            List<Collider> colliders = engineParts.FindAll(c => c is Collider && c.enabled && c.onEnableCalled && !c.destroyed).ConvertAll(c => (Collider)c);
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            foreach (Collider trigger in colliders)
            {
                BoxCollider box = trigger as BoxCollider;
                if (box == null || !box.isTrigger)
                {
                    continue;
                }
                foreach (Collider other in colliders)
                {
                    Vector3 local = box.transform.InverseTransformPoint(other.transform.position) - box.center;
                    if (other.gameObject != box.gameObject && Mathf.Abs(local.x) <= box.size.x / 2 && Mathf.Abs(local.y) <= box.size.y / 2
                        && Mathf.Abs(local.z) <= box.size.z / 2)
                    {
                        now.Add(new KeyValuePair<Collider, Collider>(box, other));
                    }
                }
            }
            foreach (KeyValuePair<Collider, Collider> pair in now)
            {
                TriggerMessage(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            }
            foreach (KeyValuePair<Collider, Collider> pair in touching)
            {
                if (!now.Contains(pair) && !pair.Key.destroyed && !pair.Value.destroyed)
                {
                    TriggerMessage(pair, "OnTriggerExit");
                }
            }
            touching = now;
        }

        static void TriggerMessage(KeyValuePair<Collider, Collider> pair, string message)
        {
            Send(pair.Key.gameObject, message, pair.Value);
            Send(pair.Value.gameObject, message, pair.Key);
        }

        /// <summary>The object and all below it, depth first.</summary>
        internal static List<GameObject> Tree(GameObject root)
        {
            List<GameObject> tree = new List<GameObject> { root };
            for (int i = 0; i < tree.Count; i++)
            {
                foreach (Transform child in tree[i].transform.children)
                {
                    tree.Add(child.gameObject);
                }
            }
            return tree;
        }

        /// <summary>Brings the behaviours in line with their object's state: Awake, OnEnable, OnDisable.</summary>
        internal static void Refresh(GameObject go, bool withChildren)
        {
            if (building > 0 || go.isAsset)
            {
                return;
            }
            foreach (GameObject g in withChildren ? Tree(go) : new List<GameObject> { go })
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is Behaviour && !c.destroyed)
                    {
                        RefreshBehaviour((Behaviour)c);
                    }
                }
            }
        }

        internal static void RefreshBehaviour(Behaviour b)
        {
            if (building == 0 && !b.gameObject.isAsset)
            {
                b.RefreshState();
                if (!b.gameObject.activeInHierarchy && b is MonoBehaviour)
                {
                    ((MonoBehaviour)b).StopAllCoroutines();
                }
            }
        }

        /// <summary>
        /// Makes a scene, an asset or a copy: what is made wakes only when the outermost build ends. A scene or
        /// an asset gets its empty serialized fields filled first.
        /// </summary>
        static void Build(Action make, bool asset, bool fill)
        {
            int first = built.Count;
            building++;
            buildingAsset += asset ? 1 : 0;
            try
            {
                make();
                if (fill)
                {
                    FillPlaceholders(first);
                }
            }
            finally
            {
                building--;
                buildingAsset -= asset ? 1 : 0;
                if (asset)
                {
                    built.RemoveRange(first, built.Count - first);
                }
            }
            if (building == 0)
            {
                GameObject[] woken = built.ToArray();
                built.Clear();
                foreach (GameObject go in woken)
                {
                    if (!go.destroyed)
                    {
                        Refresh(go, false);
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (obj == null || (go != null && go.dying) || (component != null && component.dying))
            {
                return;
            }
            if (component is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + component.name + "'.");
                return;
            }
            List<GameObject> tree = go != null ? Tree(go) : new List<GameObject>();
            List<Component> parts = new List<Component>();
            if (component != null)
            {
                component.dying = true;
                parts.Add(component);
            }
            foreach (GameObject g in tree)
            {
                g.dying = true;
                parts.AddRange(g.components);
            }
            foreach (Component c in parts)
            {
                Behaviour b = c as Behaviour;
                if (b != null)
                {
                    b.RefreshState();
                    if (b.awoken)
                    {
                        Call(b, "OnDestroy");
                    }
                    invokes.RemoveAll(i => ReferenceEquals(i.owner, b));
                    coroutines.ForEach(co => co.done |= ReferenceEquals(co.owner, b));
                }
                c.destroyed = true;
            }
            if (!ReferenceEquals(component, null))
            {
                component.gameObject.components.Remove(component);
            }
            else if (go != null)
            {
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
                foreach (GameObject g in tree)
                {
                    objects.Remove(g);
                    g.destroyed = true;
                }
            }
            obj.destroyed = true;
        }

        #endregion

        #region Placeholders and copies

        /// <summary>The fields that a scene or prefab file holds: public or [SerializeField], of a type Unity saves.</summary>
        static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (!fieldCache.TryGetValue(type, out fields))
            {
                List<FieldInfo> found = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Saved(f.FieldType))
                        {
                            found.Add(f);
                        }
                    }
                }
                fields = fieldCache[type] = found.ToArray();
            }
            return fields;
        }

        static bool Saved(Type type)
        {
            if (type.IsArray || IsList(type))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                return (!type.IsArray || type.GetArrayRank() == 1) && !element.IsArray && !IsList(element) && Saved(element);
            }
            return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || IsSavedClass(type);
        }

        static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        /// <summary>A saved class's new instance: made by its constructor without parameters, or without one, as the engine makes it.</summary>
        static object New(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        static bool IsSavedClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.IsGenericType && type.IsDefined(typeof(SerializableAttribute), false)
                && !(type.Namespace ?? "").StartsWith("System");
        }

        static void FillPlaceholders(int first)
        {
            // The component types above each placeholder, so that a type never holds a placeholder of itself.
            Dictionary<GameObject, HashSet<Type>> chains = new Dictionary<GameObject, HashSet<Type>>();
            for (int i = first; i < built.Count; i++)
            {
                GameObject go = built[i];
                HashSet<Type> chain;
                if (!chains.TryGetValue(go, out chain))
                {
                    chain = new HashSet<Type>();
                }
                foreach (Component c in go.components.ToArray())
                {
                    chain.Add(c.GetType());
                }
                foreach (Component c in go.components.ToArray())
                {
                    Fill(c, go, chain, chains, 0);
                }
            }
        }

        static void Fill(object target, GameObject go, HashSet<Type> chain, Dictionary<GameObject, HashSet<Type>> chains, int depth)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type type = f.FieldType;
                // A field hidden from the inspector is one that no scene sets.
                if (f.GetValue(target) != null || type.IsValueType || f.IsDefined(typeof(HideInInspector), false))
                {
                    continue;
                }
                object value = null;
                if (type == typeof(string))
                {
                    value = "";
                }
                else if (type.IsArray)
                {
                    value = Array.CreateInstance(type.GetElementType(), 0);
                }
                else if (IsList(type))
                {
                    value = Activator.CreateInstance(type);
                }
                else if (typeof(Object).IsAssignableFrom(type))
                {
                    value = Placeholder(type, f.Name, go, chain, chains);
                }
                else if (depth < 7)
                {
                    value = New(type);
                    Fill(value, go, chain, chains, depth + 1);
                }
                f.SetValue(target, value);
            }
        }

        static Object Placeholder(Type type, string name, GameObject owner, HashSet<Type> chain, Dictionary<GameObject, HashSet<Type>> chains)
        {
            if (type.IsAbstract || type == typeof(Object) || (chain.Contains(type) && type != typeof(Transform)))
            {
                return null;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(name);
                go.transform.SetParentLocal(owner.transform);
                chains[go] = new HashSet<Type>(chain) { type };
                return type == typeof(GameObject) ? go : type == typeof(Transform) ? (Object)go.transform : go.AddComponent(type);
            }
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                return null;
            }
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        /// <summary>Copies an object tree; the map leads from each original object to its copy.</summary>
        internal static Dictionary<Object, Object> CopyTree(GameObject original)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            Build(() =>
            {
                CopyNode(original, null, copies);
                foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(copies))
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                    {
                        CopyFields(pair.Key, pair.Value, copies);
                    }
                }
            }, false, false);
            return copies;
        }

        static void CopyNode(GameObject original, GameObject parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name);
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.activeSelfValue = original.activeSelf;
            Transform from = original.transform;
            Transform to = copy.transform;
            if (parent != null)
            {
                to.SetParentLocal(parent.transform);
            }
            to.localPosition = parent == null ? from.position : from.localPosition;
            to.localRotation = parent == null ? from.rotation : from.localRotation;
            to.localScale = from.localScale;
            copies[original] = copy;
            copies[from] = to;
            foreach (Component c in original.components)
            {
                if (!(c is Transform))
                {
                    copies[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                }
            }
            foreach (Transform child in from.children)
            {
                CopyNode(child.gameObject, copy, copies);
            }
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> copies)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), copies));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            Object obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                Object copy;
                return copies.TryGetValue(obj, out copy) ? copy : obj;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), copies), i);
                }
                return copy;
            }
            if (value != null && IsList(value.GetType()))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, copies));
                }
                return copy;
            }
            if (value != null && IsSavedClass(value.GetType()))
            {
                object copy = New(value.GetType());
                CopyFields(value, copy, copies);
                return copy;
            }
            return value;
        }

        #endregion

        #region Messages

        /// <summary>The method a message reaches: the most derived one of that name, taking the value or nothing.</summary>
        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            MethodInfo[] methods;
            string key = type.FullName + "." + name;
            if (!methodCache.TryGetValue(key, out methods))
            {
                List<MethodInfo> found = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                        {
                            found.Add(m);
                        }
                    }
                }
                methods = methodCache[key] = found.ToArray();
            }
            MethodInfo bare = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] parameters = m.GetParameters();
                // A number goes to a parameter of a wider number type too (an int to a float), as reflection widens it.
                if (parameters.Length == 1 && (value == null ? !parameters[0].ParameterType.IsValueType
                    : parameters[0].ParameterType.IsInstanceOfType(value) || (value.GetType().IsPrimitive && parameters[0].ParameterType.IsPrimitive)))
                {
                    return m;
                }
                if (parameters.Length == 0 && bare == null)
                {
                    bare = m;
                }
            }
            return bare;
        }

        /// <summary>Calls a message on a script; an exception is logged, as the engine does, and the loop goes on.</summary>
        internal static bool Call(Behaviour b, string name, object value = null)
        {
            MonoBehaviour script = b as MonoBehaviour;
            MethodInfo method = script == null ? null : FindMethod(script.GetType(), name, value);
            if (method == null)
            {
                return false;
            }
            try
            {
                object result = method.Invoke(script, method.GetParameters().Length == 1 ? new object[] { value } : null);
                if (result is IEnumerator)
                {
                    StartCoroutine(script, (IEnumerator)result, null);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static bool Send(GameObject go, string name, object value)
        {
            bool received = false;
            if (go.activeInHierarchy)
            {
                foreach (Component c in go.components.ToArray())
                {
                    received |= !c.destroyed && c is MonoBehaviour && Call((Behaviour)c, name, value);
                }
            }
            return received;
        }

        internal static void SendToAll(string name, object value)
        {
            foreach (GameObject go in Objects())
            {
                Send(go, name, value);
            }
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(owner, routine, methodName);
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        /// <summary>Runs the coroutine to its next yield; a yielded IEnumerator runs nested in it.</summary>
        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                try
                {
                    if (!top.MoveNext())
                    {
                        co.stack.Pop();
                        co.done = co.stack.Count == 0;
                        continue;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    return;
                }
                if (top.Current is IEnumerator)
                {
                    co.stack.Push((IEnumerator)top.Current);
                    continue;
                }
                co.waitingFor = top.Current;
                co.waitFrame = Time.frameCount;
                co.waitPhase = (int)phase;
                WaitForSeconds seconds = top.Current as WaitForSeconds;
                co.waitUntil = seconds != null ? Time.time + seconds.seconds : 0;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            object wait = co.waitingFor;
            bool nextFrame = Time.frameCount > co.waitFrame;
            if (wait is WaitForEndOfFrame)
            {
                return phase == Phase.EndOfFrame && (nextFrame || co.waitPhase != (int)Phase.Between && co.waitPhase < (int)Phase.EndOfFrame);
            }
            if (wait is WaitForFixedUpdate)
            {
                return phase == Phase.Fixed && nextFrame;
            }
            if (phase != Phase.Update)
            {
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return nextFrame && Time.time >= co.waitUntil;
            }
            if (wait is Coroutine)
            {
                return ((Coroutine)wait).done;
            }
            if (wait is AsyncOperation)
            {
                return ((AsyncOperation)wait).isDone;
            }
            if (wait is WWW)
            {
                return ((WWW)wait).isDone;
            }
            return nextFrame;
        }

        static void ResumeCoroutines(Phase now)
        {
            phase = now;
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && Ready(co))
                {
                    Advance(co);
                }
            }
            coroutines.RemoveAll(co => co.done);
        }

        #endregion

        #region The frame

        internal static void Frame()
        {
            Time.Advance(EngineHost.frameTime);
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            List<Behaviour> engineParts = new List<Behaviour>();
            foreach (GameObject go in Objects())
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour)
                    {
                        scripts.Add((MonoBehaviour)c);
                    }
                    else if (c is Behaviour)
                    {
                        engineParts.Add((Behaviour)c);
                    }
                }
            }
            phase = Phase.Fixed;
            foreach (MonoBehaviour script in scripts)
            {
                if (script.onEnableCalled && !script.started && !script.destroyed)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            CallAll(scripts, "FixedUpdate");
            ResumeCoroutines(Phase.Fixed);
            phase = Phase.Update;
            CallAll(scripts, "Update");
            RunInvokes();
            ResumeCoroutines(Phase.Update);
            foreach (Behaviour part in engineParts)
            {
                if (part.onEnableCalled && !part.destroyed)
                {
                    part.Tick(Time.deltaTime);
                }
            }
            Triggers(engineParts);
            phase = Phase.Late;
            CallAll(scripts, "LateUpdate");
            ResumeCoroutines(Phase.EndOfFrame);
            phase = Phase.Between;
            foreach (KeyValuePair<Object, float> due in destroyQueue.ToArray())
            {
                if (Time.time >= due.Value)
                {
                    destroyQueue.Remove(due);
                    DestroyNow(due.Key);
                }
            }
            if (pendingLoad != null)
            {
                string name = pendingLoad;
                AsyncOperation async = pendingAsync;
                pendingLoad = null;
                pendingAsync = null;
                LoadNow(name);
                if (async != null)
                {
                    async.isDone = true;
                }
            }
        }

        static void CallAll(List<MonoBehaviour> scripts, string message)
        {
            foreach (MonoBehaviour script in scripts)
            {
                if (script.onEnableCalled && script.started && !script.destroyed)
                {
                    Call(script, message);
                }
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation invocation in invokes.ToArray())
            {
                if (!invokes.Contains(invocation) || Time.time < invocation.due)
                {
                    continue;
                }
                if (invocation.repeatRate > 0)
                {
                    invocation.due += invocation.repeatRate;
                }
                else
                {
                    invokes.Remove(invocation);
                }
                if (!Call(invocation.owner, invocation.methodName))
                {
                    Debug.LogError("Trying to Invoke method: " + invocation.owner.GetType().Name + "." + invocation.methodName + " couldn't be called.");
                }
            }
        }

        internal static void LoadNow(string name)
        {
            int index = sceneOrder.IndexOf(name);
            if (index < 0)
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in Objects())
            {
                if (go.transform.parent == null && !go.keepOnLoad)
                {
                    DestroyNow(go);
                }
            }
            loadedLevelName = name;
            Build(scenes[name], false, true);
            SendToAll("OnLevelWasLoaded", index);
        }

        internal static Object LoadResource(string path)
        {
            Object asset = null;
            Func<Object> make;
            if (path != null && !resources.TryGetValue(path, out asset) && resourceMakers.TryGetValue(path, out make))
            {
                Build(() => asset = make(), true, true);
                resources[path] = asset;
            }
            return asset ?? (path == null ? null : TextFile(path));
        }

        /// <summary>The file of that path (any extension) in the Resources folder shipped beside the build, as a TextAsset.</summary>
        static TextAsset TextFile(string path)
        {
            string folder = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", System.IO.Path.GetDirectoryName(path));
            string[] files = System.IO.Directory.Exists(folder)
                ? System.IO.Directory.GetFiles(folder, System.IO.Path.GetFileName(path) + ".*") : new string[0];
            return files.Length == 0 ? null : new TextAsset { name = System.IO.Path.GetFileName(path), text = System.IO.File.ReadAllText(files[0]) };
        }

        #endregion
    }
}
