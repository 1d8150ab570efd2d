using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// The castle: a floor is a room that the players on it share ("CastleFloor" and its number).
/// Coming from the map, the floor is -1: the player joins the floor the server recommends, and
/// when none is open, the one it offers. The elevator takes the party to another floor.
/// </summary>
public class CastleGameManager : NetworkGameManager
{
    private const string floorRoomPrefix = "CastleFloor";
    /// <summary>PUN's matchmaking mode for the server's recommended floor.</summary>
    private const MatchmakingMode recommendedFloorMatching = (MatchmakingMode)3;
    /// <summary>The reply key of the floor that the server offers.</summary>
    private const byte offeredFloorKey = 255;

    public static int CurrentFloor = -1;
    public static bool changingLevel;

    private static System.Action onFloorReached;

    /// <summary>Leaves this floor's room for that floor's; the callback runs once the party stands there.</summary>
    public static void GoToFloor(int floor, System.Action callback)
    {
        changingLevel = true;
        CurrentFloor = floor;
        onFloorReached = callback;
        PhotonNetwork.LeaveRoom();
    }

    protected override void OnConnectedToMaster()
    {
        if (global::RoomName.IsRandomCastleJoin)
        {
            reconnectTriesCount = 0;
            Log.i("Joining the recommended castle floor.");
            PhotonNetwork.JoinRandomRoom(null, 0, recommendedFloorMatching);
        }
        else
        {
            base.OnConnectedToMaster();
        }
    }

    private void OnPhotonRandomJoinFailed(OperationResponse response)
    {
        CurrentFloor = CustomNetwork.Get<int>(response, offeredFloorKey, 1);
        Log.i("No castle floor to join, making the offered floor {0}.", CurrentFloor);
        OnPhotonJoinRoomFailed(response.ReturnCode);
    }

    protected override void OnJoinedRoom()
    {
        // A recommended floor is known by its room's name.
        CurrentFloor = int.Parse(PhotonNetwork.room.name.Substring(floorRoomPrefix.Length));
        base.OnJoinedRoom();
        if (onFloorReached != null)
        {
            System.Action callback = onFloorReached;
            onFloorReached = null;
            callback();
        }
    }
}
