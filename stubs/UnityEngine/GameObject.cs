// Stand-in for the Unity engine (UnityEngine): GameObject, a named node of the scene tree holding
// components. A new GameObject joins the loaded scene; one made while a Resources entry is built is
// an asset (a prefab) that only Instantiate brings into the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Every GameObject registers with Scene when it is built and keeps its Transform as component
    /// 0. It hands activation changes, component additions, messages and lookups by name to Scene.
    /// activeInHierarchy also reads false for assets, for dying objects and for children of
    /// inactive parents.
    /// </summary>
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool isAsset;
        internal bool keepOnLoad;
        internal bool dying;
        internal bool activeSelfValue = true;
        string tagName = "Untagged";

        /// <summary>
        /// Any int is kept here, whereas Unity rejects a layer outside 0 to 31 with an error.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Scene.buildingAsset > 0;
            Attach(new Transform());
            Scene.Register(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return tagName; }
            // Any string is stored here, whereas Unity rejects a tag that is not defined in its
            // tag list with an error.
            set { tagName = value; }
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return activeSelfValue && !dying && !isAsset && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        /// <summary>Deactivating calls OnDisable below and stops their coroutines; activating wakes them.</summary>
        public void SetActive(bool value)
        {
            if (activeSelfValue != value)
            {
                activeSelfValue = value;
                Scene.Refresh(this, true);
            }
        }

        #region Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.type) == null)
                {
                    AddComponent(required.type);
                }
            }
            Component component = Attach((Component)Activator.CreateInstance(componentType, true));
            Scene.Refresh(this, false);
            return component;
        }

        internal Component Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            return component;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T)
                {
                    found.Add((T)(object)c);
                }
            }
            return found.ToArray();
        }

        /// <summary>The first one on this object or below it, depth first, among active objects.</summary>
        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Scene.Tree(this))
            {
                if (includeInactive || go.activeInHierarchy)
                {
                    found.AddRange(go.GetComponents<T>());
                }
            }
            return found.ToArray();
        }

        #endregion

        #region Unity 4 shortcuts

        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        #endregion

        #region Messages

        /// <summary>
        /// Calls the method on every MonoBehaviour of this object (none when it is inactive), by name, with
        /// the value when the method takes one.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Scene.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        #endregion

        #region Finding

        /// <summary>An active object by name, or by a path of names from a root ("/Root/Child").</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.TrimStart('/').Split('/');
            foreach (GameObject go in Scene.Objects())
            {
                if (go.name == path[0] && go.activeInHierarchy && (path.Length == 1 || go.transform.parent == null))
                {
                    Transform found = path.Length == 1 ? go.transform : go.transform.Find(name.TrimStart('/').Substring(path[0].Length + 1));
                    if (found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
            }
            return null;
        }

        #endregion
    }
}
