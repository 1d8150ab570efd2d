using System.Collections.Generic;
using Epic.DataCommon.Types;
using UnityEngine;

/// <summary>
/// Every mission's details, for what names a mission by its level (the quests' texts). It stands in
/// the scenes that show quests.
/// </summary>
public class MissionDetailsContainer : MonoBehaviour
{
    public List<MissionDetails> missions = new List<MissionDetails>();

    public static MissionDetailsContainer Instance { get; private set; }

    public static List<MissionDetails> Missions
    {
        get { return Instance.missions; }
    }

    public static MissionDetails Get(LevelProgressType level)
    {
        return Missions.Find(details => details.levelNumber == (int)level);
    }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
