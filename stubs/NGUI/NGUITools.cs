// Stand-in for NGUI 2.x (the Tasharen UI kit): NGUITools and NGUIDebug, the helpers the game calls -
// adding a copy of a prefab below an object, finding components, setting layers, and the colour codes
// ("[RRGGBB]" and "[-]") that a label's text may carry.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUITools
{
    static readonly Regex colorCode = new Regex(@"\[([0-9A-Fa-f]{6}|-)\]");

    /// <summary>A copy of the prefab below the parent, placed, turned and scaled there as the prefab is, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = prefab.transform.localPosition;
            t.localRotation = prefab.transform.localRotation;
            t.localScale = prefab.transform.localScale;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>The components of the type on the active objects of the scene.</summary>
    public static T[] FindActive<T>() where T : Component
    {
        Object[] found = Object.FindObjectsOfType(typeof(T));
        T[] components = new T[found.Length];
        for (int i = 0; i < found.Length; i++)
        {
            components[i] = (T)found[i];
        }
        return components;
    }

    /// <summary>The component on the object or the nearest object above it.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
        {
            T component = t.GetComponent<T>();
            if (component != null)
            {
                return component;
            }
        }
        return null;
    }

    /// <summary>Puts the object and everything below it on the layer.</summary>
    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform child in go.transform)
        {
            SetLayer(child.gameObject, layer);
        }
    }

    /// <summary>The text without its colour codes.</summary>
    public static string StripSymbols(string text)
    {
        return text == null ? null : colorCode.Replace(text, "");
    }

    /// <summary>The active children, in order (for UIGrid and UITable).</summary>
    internal static List<Transform> ActiveChildren(Transform parent)
    {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in parent)
        {
            if (child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }
        return children;
    }
}

public static class NGUIDebug
{
    public static void Log(string text)
    {
        Debug.Log(text);
    }
}
