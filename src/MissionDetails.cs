/*
 * Mission asset holding a localization id, level numbers and per-enemy level rules. GetLevel turns
 * those rules into a mob level for the current hero, and the text properties look up localized
 * strings by the id.
 */
using System.Collections.Generic;
using UnityEngine;
using Epic.DataCommon.Types;

public class MissionDetails : ScriptableObject
{
	public string stringId;
	public int levelRequirements;
	public int levelNumber;

	public List<EnemyDetails> enemies;

	[System.Serializable]
	public class EnemyDetails
	{
		public int minLevel;
		public int maxLevel = 99;
		public int deltaLevel;
		public float levelStep = 1;

		public MobType type;
		public bool isBoss;
	}
 
	public string Title
	{
		get { return GetTitle(stringId); }
	}
	
	public string Description
	{
		get { return GetDescription(stringId); }
	}
	
	public string Objective
	{
		get { return GetObjective(stringId); }
	}

	public int GetLevel(MobType type)
	{
		foreach (EnemyDetails enemy in enemies)
		{
			if (type == enemy.type)
			{
				// Missions beyond the last finished one use minLevel. Otherwise, for example, hero
				// level 10 with deltaLevel 2 and levelStep 2 gives round(12 / 2) = 6, which is
				// then clamped to the range minLevel to maxLevel.
				return (levelNumber > AccountState.FinishedLevel) 
					? enemy.minLevel
					: Mathf.Min(
						Mathf.Max(enemy.minLevel, Mathf.RoundToInt((AccountState.CurrentHeroLevel + enemy.deltaLevel) / enemy.levelStep)), 
						enemy.maxLevel);
			}
		}
		// An unlisted mob type is logged as an error and falls back to level 1.
		Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Mob of type: {0} is not found at level {1} ({2})", type, stringId, Title);
		
		return 1;
	}
	
	public static string GetTitle(string stringId)
	{
		// Looks up the key Location.<id>.Name in the Locations table.
		return Language.Get("Location." + stringId + ".Name", "Locations");
	}
	
	public static string GetDescription(string stringId, string param = "")
	{
		return Language.GetFormatted("Locations:Location." + stringId + ".Description", param);
	}

	public static string GetObjective(string stringId)
	{
		return Language.Get("Location." + stringId + ".Objective", "Locations");
	}
}
