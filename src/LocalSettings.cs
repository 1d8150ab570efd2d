/*
 * Wraps named settings in Keys under string keys taken from enum member names. Reset clears the
 * per-session K settings, and the Permanent ones only on a total reset, then marks the current
 * account as a user change. Some getters compute a default from the account state or the clock.
 * MapOpenLevel writes back when it corrects a value, and ActivePromotions creates its per-account
 * key on first read.
 */
using UnityEngine;
using System;
using Epic.DataCommon.Types;
using Epic.DataCommon.Helpers;

public class LocalSettings
{
	#region internal
	/// <summary>
	/// Settings kept across a normal Reset; only Reset(true) deletes them.
	/// </summary>
	enum Permanent
	{
		NumberOfLaunches,
		LoggedInOnce,
		DeviceUserId,
		DeviceUserName,
		DeviceUserLastHeroType,
		DeviceUserLastHeroTypeExp,
	}
	
	/// <summary>
	/// Settings cleared by every Reset. A member name is its storage key, so renaming a member
	/// loses the stored value, and names must not repeat between the two enums.
	/// </summary>
	enum K
	{
		IsUserChanged,
		LastUserID,
		NameChosen,
		HeroTypeChosen,
		MapOpenLevel, 
		MapCameraPos,
		DiamondTime,
		NextDailyPromo,
		RefreshTowerEntranceTime,
		ActivePromotions,
		BonusCrystalSpawnIndex,
		BonusCrystalSpawnName,
		FinishResult,
		NewMessagesCount,
		NewEventsCount,
		FreshNewsCount,
		LastDailyPromo
	}
	#endregion
	
	public LocalSettings() {}

	public void Reset(bool totalReset = false)
	{
		// Deletes every K key by name. ActivePromotions is stored under its name plus the account
		// id, so that key is not removed here.
		foreach (K k in Enum.GetValues(typeof(K)))
			Keys.DeleteKey(Key(k));

		if(totalReset)
			foreach (Permanent p in Enum.GetValues(typeof(Permanent)))
				Keys.DeleteKey(Key(p));
		// Runs after the deletes, so these two values survive the reset and are written fresh for
		// the current account.
		LastUserId = AccountState.Id;
		IsUserChanged = true;
	}
	
	/// <summary>
	/// The key string is the enum member name, for example "LastUserID".
	/// </summary>
	string Key(Enum key) { return key.ToString(); }
	
	#region Permanent

	public int NumberOfLaunches
	{
		get { return Keys.GetInt(Key(Permanent.NumberOfLaunches), 0); }
		set { Keys.SetInt(Key(Permanent.NumberOfLaunches), value); }
	}
	
	public bool LoggedInOnce
	{
		get { return Keys.GetBool(Key(Permanent.LoggedInOnce), false); }
		set { Keys.SetBool(Key(Permanent.LoggedInOnce), value); }
	}
	
	public Int64 DeviceUserId
	{
		get { return Keys.GetLong(Key(Permanent.DeviceUserId), 0); }
		set { Keys.SetLong(Key(Permanent.DeviceUserId), value); }
	}
	
	public string DeviceUserName
	{
		get { return Keys.GetString(Key(Permanent.DeviceUserName), null); }
		set { Keys.SetString(Key(Permanent.DeviceUserName), value); }
	}
	
	public HeroType DeviceUserLastHeroType
	{
		// Stored as an int holding a byte. When no value is stored, 4 is read and cast to
		// HeroType.
		get { return (HeroType)(byte)Keys.GetInt(Key(Permanent.DeviceUserLastHeroType), 4); }
		set { Keys.SetInt(Key(Permanent.DeviceUserLastHeroType), (byte)value); }
	}

	public int DeviceUserLastHeroTypeExp
	{
		get { return Keys.GetInt( Key( Permanent.DeviceUserLastHeroTypeExp ), 0 ); }
		set { Keys.SetInt( Key( Permanent.DeviceUserLastHeroTypeExp ), value ); }
	}

	#endregion

	#region Normal

	public bool IsUserChanged
	{
		get { return Keys.GetBool(Key(K.IsUserChanged), false); }
		set { Keys.SetBool(Key(K.IsUserChanged), value); }
	}
	
	public Int64 LastUserId
	{
		get { return Keys.GetLong(Key(K.LastUserID), 0); }
		set { Keys.SetLong(Key(K.LastUserID), value); }
	}
	
	public bool NameChosen
	{
		// Defaults to true when the key is absent, as HeroTypeChosen does below.
		get { return Keys.GetBool(Key(K.NameChosen), true); }
		set { Keys.SetBool(Key(K.NameChosen), value); }
	}
	
	public bool HeroTypeChosen
	{
		get { return Keys.GetBool(Key(K.HeroTypeChosen), true); }
		set { Keys.SetBool(Key(K.HeroTypeChosen), value); }
	}

    #region MapOpenLevel
	public int MapOpenLevel
	{
		get
		{
			// Starts at -1 when nothing is stored, so any account with a finished level of 0 or
			// more gets the correction below.
			int ret = Keys.GetInt(Key(K.MapOpenLevel), -1);

			// Return AccountState-based level if map is not saved at least once for this user
			if (ret < AccountState.FinishedLevel)
			{
				// Raises a low value to the finished level and saves it through the setter: with
				// FinishedLevel 5 and nothing stored, it returns 5 and stores 5.
				ret = AccountState.FinishedLevel;
				MapOpenLevel = ret;
			}

			return ret;
		}

		set
		{
			// Only the finished level or the one after it is accepted; with FinishedLevel 5, only
			// 5 or 6 is stored. Anything else is logged and dropped.
			if (value < AccountState.FinishedLevel || value > (AccountState.FinishedLevel+1))
			{
				Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "MapOpenLevel wrong value: {0}, (FinishedLevel = {1}).", value, AccountState.FinishedLevel);
				return;
			}
			Keys.SetInt(Key(K.MapOpenLevel), value);
		}
	}
	#endregion

    #region MapCameraPosition
	public Vector3 MapCameraPositionGet(Vector3 defaultPos)
	{
		return PlayerPrefsX.GetVector3(Key(K.MapCameraPos), defaultPos);
	}

	public void MapCameraPositionSet(Vector3 pos)
	{
		PlayerPrefsX.SetVector3(Key(K.MapCameraPos), pos);
	}
	#endregion
	
	public int DiamondTime
	{
		// With no stored value it returns Util.Now minus 7200, and nothing is written.
		get { return Keys.GetInt(Key(K.DiamondTime), (int)Util.Now - 2*60*60); }
		set { Keys.SetInt(Key(K.DiamondTime), value); }
	}	
	
	public int RefreshTowerEntranceTime
	{
		get { return Keys.GetInt(Key(K.RefreshTowerEntranceTime), (int)Util.BeginOfDay); }
		set { Keys.SetInt(Key(K.RefreshTowerEntranceTime), value); }
	}
	
	public string ActivePromotions {
		get { 
			// The key has the account id added, so each account keeps its own list.
			if (Keys.HasKey( Key(K.ActivePromotions) + AccountState.Id)) {
				return Keys.GetString( Key(K.ActivePromotions) + AccountState.Id, string.Empty); 
			} else {
				string activePromo = string.Empty;
				// On the first read for an account, the plain key without an id is deleted and an
				// empty entry is stored for this account.
				Keys.DeleteKey(Key(K.ActivePromotions));
				Keys.SetString( Key(K.ActivePromotions) + AccountState.Id, activePromo );
				return activePromo; 
			}
		}
		set { Keys.SetString( Key(K.ActivePromotions) + AccountState.Id, value ); }
	}
	
	public int BonusCrystalSpawnIndex
	{
		get { return Keys.GetInt( Key(K.BonusCrystalSpawnIndex), -1); }
		set { Keys.SetInt( Key(K.BonusCrystalSpawnIndex), value); }
	}
	
	public string BonusCrystalSpawnName
	{
		get { return Keys.GetString( Key(K.BonusCrystalSpawnName), null); }
		set { Keys.SetString( Key(K.BonusCrystalSpawnName), value); }
	}
	
	public string FinishResult
	{
		get { return Keys.GetString(Key(K.FinishResult), null); }
		set { 
			// Setting null deletes the key, so the getter returns null again.
			if (value != null){
				Keys.SetString(Key(K.FinishResult), value);
			}else{
				Keys.DeleteKey(Key(K.FinishResult));
			}
		}
	}
	#region messages and events
	public void IncNewMessages(GameMessageType type, int value)
	{
		// Reads and then writes. For a type the switches don't handle, the read gives 0 and the
		// write does nothing.
		int currentVal = GetNewMessages(type);
		SetNewMessages(type, currentVal + value);
	}
	
	/// <summary>
	/// Personal, Events and News each map to their own counter key; any other type is ignored.
	/// </summary>
	public void SetNewMessages(GameMessageType type, int value)
	{
		switch(type)
		{
		case GameMessageType.Personal:
			Keys.SetInt(Key(K.NewMessagesCount), value);
			break;
		case GameMessageType.Events:
			Keys.SetInt(Key(K.NewEventsCount), value);
			break;
		case GameMessageType.News:
			Keys.SetInt(Key(K.FreshNewsCount), value);
			break;
		default:
			break;
		}
	}
	
	public int GetNewMessages(GameMessageType type)
	{
		switch(type)
		{
		case GameMessageType.Personal:
			return Keys.GetInt(Key(K.NewMessagesCount), 0);
		case GameMessageType.Events:
			return Keys.GetInt(Key(K.NewEventsCount), 0);
		case GameMessageType.News:
			return Keys.GetInt(Key(K.FreshNewsCount), 0);
		default:
			return 0;
		}
	}
	
	public bool IsAllMessagesRead()
	{
		// Zero or negative counts count as read.
		return GetNewMessages(GameMessageType.Personal) <= 0 &&
			GetNewMessages(GameMessageType.Events) <= 0 &&
			GetNewMessages(GameMessageType.News) <= 0;
	}
	#endregion
	#endregion
}
