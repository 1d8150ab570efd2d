using System;
using UnityEngine;

namespace Game.Tests.UI
{
    /// <summary>Makes a test's scene objects.</summary>
    public abstract class SceneObjects : GameTest
    {
        protected static GameObject Root(string name)
        {
            return new GameObject(name);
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
    }
}
