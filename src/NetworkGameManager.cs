using System.Collections.Generic;
using Epic.DataCommon.Types;
using UnityEngine;

/// <summary>
/// The manager of a scene that players share over the network (the castle's floors and the raid
/// arenas): the scene's room is named after the scene (RoomName.Get), joined, or made public (with
/// the scene's bosses) when no one has made it yet; and a raid ends once all of its enemies are dead.
/// </summary>
public class NetworkGameManager : BaseGameManager
{
    private const int maxPlayers = 100;

    /// <summary>The bosses (their prefabs' names in Resources) that the player who makes the room brings into it, each at its place.</summary>
    public string[] bossPrefabs = new string[0];
    public Transform[] bossPlaces = new Transform[0];

    protected override string RoomName
    {
        get { return global::RoomName.Get; }
    }

    /// <summary>
    /// Tells the other players of the room how the player's hero is now equipped: for its weapon, armour and
    /// wings, the slot, the item and its level, which their copy of the hero then wears (NetworkHero).
    /// </summary>
    public static void UpdateNetworkPlayerProperties()
    {
        if (NetworkHero.Get == null)
        {
            return;
        }
        List<int> equipment = new List<int>();
        foreach (EquippedSlotType slot in new[] { EquippedSlotType.Weapon, EquippedSlotType.Armor, EquippedSlotType.Wings })
        {
            InvGameItem item = AccountState.CurrentHero.HeroInventory.GetEquipedItem(slot);
            if (item != null)
            {
                equipment.AddRange(new[] { (int)slot, item.baseItemID, item.ItemLevelOrCount });
            }
        }
        PhotonView.Get(NetworkHero.Get).RPC("EquipmentChanged", PhotonTargets.Others, equipment.ToArray());
    }

    protected override void Awake()
    {
        base.Awake();
        AccountState.isNetwork = true;
    }

    protected override void OnConnectedToMaster()
    {
        reconnectTriesCount = 0;
        Log.i("Joining online room: " + RoomName);
        PhotonNetwork.JoinRoom(RoomName);
    }

    protected override void OnPhotonJoinRoomFailed(short code)
    {
        Log.i("Failed to join room: " + RoomName + ", return code: " + code + ", creating it.");
        PhotonNetwork.CreateRoom(RoomName, true, true, maxPlayers);
    }

    /// <summary>The room's maker brings the bosses, over the network: the players who come later get them from the room.</summary>
    protected override void OnCreatedRoom()
    {
        base.OnCreatedRoom();
        for (int i = 0; i < bossPrefabs.Length; i++)
        {
            PhotonNetwork.Instantiate(bossPrefabs[i], bossPlaces[i].position, bossPlaces[i].rotation, 0);
        }
    }

    /// <summary>The player's hero is made over the network, so that the other players see it.</summary>
    protected override GameObject InstantiateHero(HeroType heroType)
    {
        return PhotonNetwork.Instantiate(PrefabPath(heroType), heroPosition, Quaternion.identity, 0);
    }

    protected override void OnAnyEnemyDeath(NotificationCenter.Notification notification)
    {
        base.OnAnyEnemyDeath(notification);
        if (!AccountState.isRaid || isMisionEnded)
        {
            return;
        }
        foreach (BaseUnit unit in BaseUnit.all)
        {
            if (unit is BaseEnemy && !unit.IsDead)
            {
                return;
            }
        }
        EndMission();
    }
}
