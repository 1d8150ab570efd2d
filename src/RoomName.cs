/*
 * Maps scenes to Photon room names and tells callers when a scene change needs a different room.
 * Get builds the name from the loaded scene and the floor or arena id held by the game managers,
 * returning null for other scenes; IsRandomCastleJoin compares that name with the floor -1 castle
 * name.
 */
using System;
using UnityEngine;
using Epic.DataCommon.Types;

public class RoomName : MonoBehaviour {

    private const string MAP_CASTLE = "Castle";
    private const string MAP_SCENE = "MapScene";
    private const string MAP_BROKEN_CASTLE = "BrokenCastle";
    private const string MAP_SYNC_ARENA = "SyncArena";
    private const string RANDOM_CASTLE_JOIN = "CastleFloor-1";

    //для определения создания комнаты
    //true создать новую (например перешли с Map в Castle)
    public static bool NeedChangeRoom(string newSceneName)
    {
        // True when entering Castle, BrokenCastle or SyncArena, or when leaving Castle; every
        // other change keeps the room.
        string currentSceneName = Application.loadedLevelName;

        if (newSceneName.Equals(MAP_CASTLE))
        {
            if (currentSceneName.Equals(MAP_SCENE))
            {
                // Floor -1 makes Get produce CastleFloor-1, so the next join is a random one.
                CastleGameManager.CurrentFloor = -1;    // 지도에서 들락거리면 UserA와 UserB가 다른 Room에 나뉘어지는 경우가 발생.
            }
            return true;
        }
        else if (newSceneName.Equals(MAP_BROKEN_CASTLE))
			return true;
        else if (newSceneName.Equals(MAP_SYNC_ARENA))
			return true;
		else if (currentSceneName.Equals(MAP_CASTLE))
			return true;

        return false;
    }

	public static string Get
	{
		get
		{
			string currentSceneName = Application.loadedLevelName;

			if (currentSceneName.Equals(MAP_CASTLE))
				return "CastleFloor" + CastleGameManager.CurrentFloor; // Change CastleFloor## by select Castle map
            else if (currentSceneName.Equals(MAP_BROKEN_CASTLE))
                return "NazgulArena" + NazgulArenaGameManager.nazgulRoomId;
			else if (currentSceneName.Equals(MAP_SYNC_ARENA))
				return "DragonArena" + DragonArenaGameManager.dragonRoomId;

			// Null makes Connection create a private home room.
			return null;
		}
	}
	
	public static bool IsRandomCastleJoin 
	{
		get
		{
			return RANDOM_CASTLE_JOIN.Equals(Get);
		} 
	}
}
