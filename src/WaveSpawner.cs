/*
 * Asset definitions for enemy waves: spawn point names, enemy prefabs with count and priority, and
 * respawn timings, grouped by WavePreset for a level range.
 */
using System;
using UnityEngine;

using Epic.DataCommon.Helpers;

public class Wave : ScriptableObject
{
    public static int maxPriority = 20;

    [Serializable]
    public class EnemyInfo
    {
        public GameObject prefab;
        public int count;
        public int priority;
        /// <summary>
        /// A runtime counter that is hidden from the inspector.
        /// </summary>
        [HideInInspector]
        public int spawnedCount;
    }

	public string[] spawnPoints;
    public EnemyInfo[] enemiesInfo;
	public float waveRespawnTime;
	public float pointRespawnTime;
	public float mobRespawnTime;
	public SpawnType spawnType;
}

public class WavePreset : ScriptableObject
{
    public Wave[] waves;
    public int minLevel;
    public int maxLevel = 100;
}
