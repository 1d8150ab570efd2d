// Stand-in for the Unity engine (UnityEngine): Component (a part of a GameObject) and Behaviour (a
// component that can be enabled and disabled; the frame loop wakes, enables and ticks it).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Component forwards its name, tag, lookups, legacy shortcuts and SendMessage to its owning
    /// GameObject; Behaviour records whether Awake, OnEnable and Start have run, and RefreshState
    /// calls Awake at most once, once the object is active in the hierarchy and not dying, then
    /// OnEnable or OnDisable only when the on state flips.
    /// </summary>
    public class Component : Object
    {
        internal GameObject owner;
        internal bool dying;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }

        public Collider collider { get { return owner.collider; } }
        public Renderer renderer { get { return owner.renderer; } }
        public Animation animation { get { return owner.animation; } }
        public Light light { get { return owner.light; } }
        public AudioSource audio { get { return owner.audio; } }
        public ParticleSystem particleSystem { get { return owner.particleSystem; } }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            owner.SendMessage(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool isEnabled = true;
        internal bool awoken;
        internal bool onEnableCalled;
        internal bool started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    Scene.RefreshBehaviour(this);
                }
            }
        }

        /// <summary>Awake, OnEnable and OnDisable run through here as its object's state changes.</summary>
        internal void RefreshState()
        {
            if (!awoken && owner.activeInHierarchy && !dying)
            {
                awoken = true;
                Scene.Call(this, "Awake");
            }
            bool on = owner.activeInHierarchy && isEnabled && !dying && !owner.dying;
            if (on && !onEnableCalled)
            {
                onEnableCalled = true;
                Scene.Call(this, "OnEnable");
            }
            else if (!on && onEnableCalled)
            {
                onEnableCalled = false;
                Scene.Call(this, "OnDisable");
            }
        }

        /// <summary>The engine's own per-frame work (a clip playing, an agent moving), after Update.</summary>
        internal virtual void Tick(float deltaTime)
        {
        }
    }
}
