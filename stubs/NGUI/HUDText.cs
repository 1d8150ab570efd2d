// Stand-in for the HUDText add-on of NGUI: floating texts over the game (damage, pickups, notices).
// Nothing is drawn: HUDText keeps the texts it shows, each for its stay time and a second of fading,
// and UIFollowTarget holds what its HUD object follows (a transform, or a fixed point in the world)
// and the layer of the camera that sees it.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
    public class Entry
    {
        public string text;
        public Color color;
        public float shownAt;
        public float stay;
    }

    /// <summary>Seconds an entry fades after its stay.</summary>
    const float FadeTime = 1;

    public readonly List<Entry> entries = new List<Entry>();

    /// <summary>Shows the text (a number or anything else, as text) in the colour for stayDuration seconds.</summary>
    public void Add(object obj, Color c, float stayDuration)
    {
        entries.Add(new Entry { text = obj.ToString(), color = c, shownAt = Time.realtimeSinceStartup, stay = stayDuration });
    }

    void Update()
    {
        entries.RemoveAll(e => Time.realtimeSinceStartup - e.shownAt > e.stay + FadeTime);
    }
}

public class UIFollowTarget : MonoBehaviour
{
    public Transform target;
    public Vector3 position;
    public int layer;
}
