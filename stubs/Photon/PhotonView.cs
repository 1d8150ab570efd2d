// Stand-in for PUN (Photon Unity Networking): networked objects. A PhotonView names its object across the
// room's players (viewID); its owner runs it, calls [RPC] methods on the other players' copies by name, and
// sends what its observed component writes in OnPhotonSerializeView. Written from the game's callers; the
// networking peer does the sending.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum PhotonTargets
{
    Others
}

/// <summary>Marks the methods that PhotonView.RPC may call.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class RPC : Attribute
{
}

public class PhotonMessageInfo
{
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    /// <summary>Set in the scene for a scene object, and by PhotonNetwork.Instantiate for one made over the network.</summary>
    public int viewID;

    /// <summary>The component whose OnPhotonSerializeView runs for this view.</summary>
    public Component observed;

    /// <summary>The owner's actor number; 0 for a scene object, which the master client runs.</summary>
    internal int ownerId;

    public bool isMine
    {
        get { return PhotonNetwork.offlineMode || (ownerId == 0 ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID); }
    }

    public static PhotonView Get(Component component)
    {
        return component.GetComponent<PhotonView>();
    }

    /// <summary>The view of that id among the active objects, or null.</summary>
    public static PhotonView Find(int viewID)
    {
        foreach (PhotonView view in FindObjectsOfType(typeof(PhotonView)))
        {
            if (view.viewID == viewID)
            {
                return view;
            }
        }
        return null;
    }

    /// <summary>Calls the [RPC] method of that name, with these arguments, on this object's copies on the targets.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonNetwork.networkingPeer.RPC(this, methodName, parameters);
    }
}

/// <summary>What a view's owner writes in OnPhotonSerializeView, and the other players read back in the same order.</summary>
public class PhotonStream
{
    readonly List<object> data;
    int next;

    internal PhotonStream(bool write, object[] incoming)
    {
        isWriting = write;
        data = new List<object>(incoming ?? new object[0]);
    }

    public bool isWriting { get; private set; }

    internal object[] ToArray()
    {
        return data.ToArray();
    }

    public void SendNext(object obj)
    {
        data.Add(obj);
    }

    public object ReceiveNext()
    {
        return data[next++];
    }
}

namespace Photon
{
    /// <summary>The base of PUN's networked behaviours.</summary>
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
    }
}
