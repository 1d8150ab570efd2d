using System.Collections.Generic;
using Epic.DataCommon.Types;
using UnityEngine;

/// <summary>
/// The player's hero as the other players of an online room (a castle floor, a raid) see it. Its
/// PhotonView sends where the hero is, and tells the other players' copies of the scrolls it uses,
/// so that their copy gets the buff too. Get is the local player's own.
/// </summary>
public class NetworkHero : Photon.MonoBehaviour
{
    public static NetworkHero Get { get; private set; }

    /// <summary>
    /// While set, the hero's moves are not sent (an elevator carries it).
    /// </summary>
    public bool networkPaused;

    private void Awake()
    {
        if (PhotonView.Get(this).isMine)
        {
            Get = this;
        }
    }

    private void OnDestroy()
    {
        if (Get == this)
        {
            Get = null;
        }
    }

    public void UseBuffItem(InvGameItem item, bool isAllBuddiesItem)
    {
        PhotonView.Get(this).RPC("BuffItemUsed", PhotonTargets.Others, item.baseItemID);
    }

    [RPC]
    private void BuffItemUsed(int baseItemID)
    {
        ScrollMagic.ItemActionOnUnit(new InvGameItem(baseItemID, 1), GetComponent<BaseUnit>());
    }

    /// <summary>
    /// The other player's hero wears what its player has now equipped (NetworkGameManager.UpdateNetworkPlayerProperties):
    /// each piece as its slot, item and level.
    /// </summary>
    [RPC]
    private void EquipmentChanged(int[] equipment)
    {
        List<InvGameItem> items = new List<InvGameItem>();
        for (int i = 0; i + 2 < equipment.Length; i += 3)
        {
            InvGameItem item = new InvGameItem(equipment[i + 1], equipment[i + 2]);
            item.slot = (EquippedSlotType)equipment[i];
            items.Add(item);
        }
        Inventory.UpdateEquipment(new Inventory(false, items), GetComponent<BaseUnit>());
    }

    private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (!stream.isWriting)
        {
            transform.position = (Vector3)stream.ReceiveNext();
            transform.rotation = (Quaternion)stream.ReceiveNext();
        }
        else if (!networkPaused)
        {
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);
        }
    }
}
