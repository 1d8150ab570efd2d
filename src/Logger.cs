/*
 * Writes timestamped, encrypted log lines to one text file per day under the persistent data
 * folder, optionally echoing them to the console. Static WriteInfo builds each line through
 * InitMessage, which creates a persistent Logger object on first use. WriteToFile then throttles
 * bursts and appends the encrypted bytes. The component instance logs scene, pause and Photon room
 * events, and on Awake trims the folder to the ten newest files.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using Epic.DataCommon.Types;
using UnityEngine;

public class Logger : MonoBehaviour
{
	/// <summary>
	/// This one limit sets both the burst size before lines are dropped and the number of log files
	/// kept on startup.
	/// </summary>
	private const int maxLogInRow   = 10;
	/// <summary>
	/// Seconds between calls below which a call counts as part of a burst.
	/// </summary>
	private const float maxTimeInRow = 0.1f;

	private static Logger logger;
	
	public static bool LogToConsole = true;

	private static string pathToLogFolder = Application.persistentDataPath + "/Logs";
	private static float lastLogTime = 0;
	private static int logInRow = 0;

    void Awake()
	{
		// Initialized here because every line is encrypted before it is written.
		RSAEncryptor.Init();
		DontDestroyOnLoad(gameObject);
		
		var files = SortedFiles();
		if (files.Count > maxLogInRow)
		{
			DeleteAfter(maxLogInRow);
		}
    }

	private static List<FileInfo> SortedFiles()
	{
		var folder = new DirectoryInfo(pathToLogFolder);
		var result = new List<FileInfo>();
		if (!folder.Exists)
		{
			folder.Create();
		}
		else
		{
			result.AddRange(folder.GetFiles());
			// Sorts newest first by creation time, so index 0 is the most recent file and the
			// oldest files sit at the tail.
			result.Sort((FileInfo info1, FileInfo info2) => { return info1.CreationTime == info2.CreationTime ? 0 : (info1.CreationTime > info2.CreationTime ? -1 : 1); });
		}
		return result;
	}
	
	// даже строка сообщения будет шифроваться, так как это может быть платеж от result, а данные по платежу лучше не выкладывать во всеобщий доступ.
	public static void WriteInfo(LevelType levelType, LogOperation operation, string message, params object[] param)
	{
		var messageBuilder = InitMessage(levelType);
		if (operation != LogOperation.NONE)
		{
			messageBuilder.Append(operation.Symbol()).Append(" ");
		}
		
		messageBuilder.AppendFormat(message, param);
		WriteToFile(messageBuilder.ToString());
	}

	public static List<FileInfo> GetLastFileInfo(int n)
	{
		var result = SortedFiles();
		if (result.Count > n)
		{
			// Keeps only the n newest files; if n is at or above the count, all files are
			// returned.
			result.RemoveRange(n, result.Count - n);
		}
		return result;
	}

	public static void DeleteAfter(int n)
	{
		var files = SortedFiles();
		if (files.Count > n)
		{
			// Deletes from the oldest down to index n, leaving the n newest files.
			for (int i = files.Count - 1; i >= n; i--) {
			    File.Delete(files[i].FullName);
			}
		}
	}
	
	private static StringBuilder InitMessage(LevelType levelType)
	{
		CheckLogger();
		var messageBuilder = new StringBuilder();
	
		// write time
		messageBuilder.AppendFormat("[{0}] {1} ", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), levelType.Type());

		// Account details are added only once a hero is selected; the hero type is shortened to
		// its first character.
		if (AccountState.CurrentHero != null)
		{
			messageBuilder
				.AppendFormat("{0} <{1}, {2}, {3}, {4}> ({5}, {6}, {7}) ",
				              AccountState.CurrentHero.AccountName,
				              AccountState.CurrentHero.AccountId,
				              AccountState.Funds.Gold,
				              AccountState.Funds.Crystal,
				              AccountState.Funds.Teeth,
				              AccountState.CurrentHero.Type.GameType().Substring(0, 1),
				              AccountState.CurrentHero.Level,
				              AccountState.CurrentHero.Exp);
		}

		return messageBuilder;
	}
	
	// Writing text file for debug purpose.
	private static void WriteToFile(string logText)
	{
		if(IsTooOftenLog()) return;
		string fileName = GenerateFileName();
		
		try
		{
			// Encryption runs first, so if it throws, the line reaches neither the console nor the
			// file.
			var data = RSAEncryptor.EncryptText(logText + "\r\n");
			if (LogToConsole)
			{
				Log.i(logText);
			}
			// Append mode creates the day's file if it is missing; the folder was created by
			// SortedFiles in Awake.
			using (FileStream fs = new FileStream(Path(fileName), FileMode.Append)) 
			{
				fs.Write(data, 0, data.Length);
			}
		}
		catch(Exception e)
		{
			Log.e("Write Log to file exception");
			Debug.LogException(e);
		}
	}

	private static bool IsTooOftenLog()
	{
		// For example, after a pause the counter resets to 0. Ten more calls, each within 0.1 s of
		// the last, raise it to 10 and are written; the eleventh gives 11 and is dropped. Dropped
		// calls still move lastLogTime, so a steady stream stays suppressed.
		if (Time.time - lastLogTime < maxTimeInRow)
		{
			logInRow++;
		}
		else 
		{
			logInRow = 0;
		}

		lastLogTime = Time.time;
		return logInRow > maxLogInRow;
	}

	private static string Path(string fileName)
	{
		return pathToLogFolder + "/" + fileName + ".txt";
	}

	private static string GenerateFileName()
	{
		// Gives one file per calendar day; every write that day appends to it.
		return "Log#" +DateTime.Now.ToString("MM-dd-yyyy");
	}
	
	// Device logs
	private void OnLevelWasLoaded(int level)
	{
		WriteInfo(LevelType.APP, LogOperation.NONE, "SCENE ENTER {0}.", Application.loadedLevelName);
	}

	private void OnApplicationPause(bool sleep)
	{
		WriteInfo(LevelType.APP, LogOperation.NONE, sleep ? "GAME SLEEP." : "GAME WAKE UP.");
	}
	
	// Photon logs
	private void OnCreatedRoom()
	{
		WriteInfo(LevelType.NET, LogOperation.NONE, "CREATE ROOM {0}.", PhotonNetwork.room.name);
	}
	
	private void OnJoinedRoom()
	{
		WriteInfo(LevelType.NET, LogOperation.NONE, "JOIN ROOM {0}.", PhotonNetwork.room.name);
	}
	
	private void OnDisconnectedFromPhoton()
	{
		WriteInfo(LevelType.NET, LogOperation.NONE, "DISCONNECT.");
	}
	
	private static void CheckLogger() {
		// Lets static logging work without a Logger placed in any scene.
		if (logger == null)
		{
			var logObject = new GameObject("Logger");
			logger = logObject.AddComponent<Logger>();
		}
	}
}
