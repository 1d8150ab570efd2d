using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Tests.UI
{
    /// <summary>Makes scene objects for a test and destroys them after it (the engine keeps its scene in statics).</summary>
    public abstract class SceneObjects : IDisposable
    {
        private readonly List<GameObject> _roots = new List<GameObject>();

        protected GameObject Root(string name)
        {
            var go = new GameObject(name);
            _roots.Add(go);
            return go;
        }

        protected static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.parent = parent.transform;
            return child;
        }

        /// <summary>A component whose fields are set before it wakes, as a scene sets them.</summary>
        protected static T Wake<T>(GameObject go, Action<T> set) where T : Component
        {
            go.SetActive(false);
            var component = go.AddComponent<T>();
            set(component);
            go.SetActive(true);
            return component;
        }

        public void Dispose()
        {
            _roots.ForEach(UnityEngine.Object.DestroyImmediate);
        }
    }
}
