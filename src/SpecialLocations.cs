/*
 * Holds a fixed table that maps each special location's progress type to its string id, scene name
 * and unlock settings, and looks entries up by scene name. The static constructor fills the table
 * once before first use, and nothing else adds to it.
 */
using System;
using System.Collections.Generic;

using Epic.DataCommon.Types;

public class SpecialLocations
{
	public const string LOC_HOME = "Home";
	public const string LOC_CASTLE = "Castle";
	public const string LOC_GUILD = "Guild";
	public const string LOC_TOWER = "Tower";

	public const string SCENE_MAIN_MENU = "MainMenu";
	public const string SCENE_MAP = "MapScene";
	public const string SCENE_HOME = "HomeScene";
	public const string SCENE_CASTLE = "Castle";
	public const string SCENE_GUILD = "GuildScene";
	public const string SCENE_TOWER = "LevelInfiniteTower";
	public const string SCENE_DRAGON = "SyncArena";
	public const string SCENE_NAZGUL = "BrokenCastle";
	public const string SCENE_DUNGEON_DESERT = "LevelDungeon1";
	public const string SCENE_DUNGEON_SWAMP = "LevelDungeon2";
	
	/// <summary>
	/// Keyed by LevelProgressType, and each entry's Type field repeats its key. Only the six
	/// entries added in the static constructor exist.
	/// </summary>
	private static Dictionary<LevelProgressType, Config> configs = new Dictionary<LevelProgressType, Config>();
	
	static SpecialLocations()
	{
		// Home sets no RequiredLevel, so it stays 0. It is the only entry with EnableOnLevelOpen
		// set; every other entry leaves it false.
		configs[LevelProgressType.Home] = new Config
    	{
    		Type = LevelProgressType.Home,
    		StringId = LOC_HOME,
			SceneName = SCENE_HOME,
			EnableOnLevelOpen = true
    	};
		configs[LevelProgressType.Castle] = new Config
    	{
    		Type = LevelProgressType.Castle,
    		StringId = LOC_CASTLE,
			SceneName = SCENE_CASTLE,
			RequiredLevel = 1
    	};
		configs[LevelProgressType.Guild] = new Config
    	{
    		Type = LevelProgressType.Guild,
    		StringId = LOC_GUILD,
			SceneName = SCENE_GUILD,
			RequiredLevel = 6
    	};
		configs[LevelProgressType.Tower] = new Config
    	{
    		Type = LevelProgressType.Tower,
    		StringId = LOC_TOWER,
			SceneName = SCENE_TOWER,
			RequiredLevel = 10
    	};
		// The dungeon entries use literal string ids instead of LOC_ constants. Desert shares the
		// level-6 requirement with Guild.
		configs[LevelProgressType.DungeonDesert] = new Config
    	{
    		Type = LevelProgressType.DungeonDesert,
    		StringId = "DungeonDesert",
			SceneName = SCENE_DUNGEON_DESERT,
			RequiredLevel = 6
    	};
		configs[LevelProgressType.DungeonSwamp] = new Config
    	{
    		Type = LevelProgressType.DungeonSwamp,
    		StringId = "DungeonSwamp",
			SceneName = SCENE_DUNGEON_SWAMP,
			RequiredLevel = 15
    	};
	}
	
	/// <summary>
	/// Scans all values with an ordinal, case-sensitive Equals and returns the first match. A null
	/// or unknown scene name, such as SCENE_MAP or SCENE_MAIN_MENU, finds nothing and returns null.
	/// </summary>
	public static Config ConfigForScene(string sceneName)
	{
		foreach (Config config in configs.Values)
		{
			if (config.SceneName.Equals(sceneName))
			{
				return config;
			}
		}
		
		return null;
	}
		
	public class Config
	{
		public LevelProgressType Type;
		public string StringId;
		public string SceneName;
		public int RequiredLevel;
		public bool EnableOnLevelOpen;
	}
}
