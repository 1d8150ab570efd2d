// Stand-in for NGUI 2.x (the Tasharen UI kit): UICamera, the camera that turns touches into messages
// to the UI's objects. There is no screen to touch here: while a UICamera is enabled, a host's tap on
// an object (EngineHost.Tap) arrives as NGUI sends it - OnPress(true), OnPress(false), then OnClick -
// with hoveredObject set to the object while it lasts. The camera for a layer is the one on that layer.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> enabledCameras = new List<UICamera>();

    /// <summary>The object under the finger or the mouse; null when over the scene rather than the UI.</summary>
    public static GameObject hoveredObject;

    void OnEnable()
    {
        enabledCameras.Add(this);
        EngineHost.tapHandler = Tap;
    }

    void OnDisable()
    {
        enabledCameras.Remove(this);
        if (enabledCameras.Count == 0)
        {
            EngineHost.tapHandler = null;
        }
    }

    /// <summary>The enabled UI camera on that layer, or null.</summary>
    public static UICamera FindCameraForLayer(int layer)
    {
        return enabledCameras.Find(c => c.gameObject.layer == layer);
    }

    /// <summary>A tap on the object: it is pressed, released and clicked.</summary>
    static void Tap(GameObject go)
    {
        hoveredObject = go;
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        hoveredObject = null;
    }
}
