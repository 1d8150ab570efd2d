using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dark knights' (nazguls') raid arena in the broken castle. Its room is the raid's own, named
/// by the id drawn when the party entered; the nazguls are fought at nazgulLevel, and the mage
/// moves between the magePos places.
/// </summary>
public class NazgulArenaGameManager : NetworkGameManager
{
    public static int nazgulLevel;
    public static string nazgulRoomId;

    public List<Transform> magePos = new List<Transform>();
}
