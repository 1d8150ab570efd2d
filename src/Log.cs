using System.Runtime;
using UnityEngine;
using Obravel.ClientServerAPI.Utils;

public class Log
{
	public Log()
	{
	}
	
	/// <summary>
	/// Info and warnings stay silent until Setup(true) is called.
	/// </summary>
	static bool shouldLog = false;
	
	#region Public methods
	
	/// <summary>
	/// Also hands the protocol library a logger that writes here, at the same levels.
	/// </summary>
	public static void Setup( bool aShouldLog )
	{
		shouldLog = aShouldLog;
		Obravel.ClientServerAPI.Utils.Log.Logger = new LibraryLog();
		Obravel.ClientServerAPI.Utils.Log.Level = aShouldLog ? LogLevel.Info | LogLevel.Warn | LogLevel.Error : LogLevel.Error;
	}
	
	// Log a message
	public static void i( string format, params object[] list)
	{
		if (!shouldLog)
		{
			return;
		}

		// With no arguments the text skips string.Format, so stray braces cannot throw.
		if( list.Length > 0 )
		{
			Debug.Log(string.Format(format, list));
		}
		else
		{
			Debug.Log(format);
		}
	}

	public static void i(object list)
	{
		if (!shouldLog)
		{
			return;
		}

		Debug.Log(list);
	}
	
	// Log a warning
	public static void w( string format, params object[] list)
	{
		if (!shouldLog)
		{
			return;
		}

		if( list.Length > 0 )
		{
			Debug.LogWarning(string.Format(format, list));
		}
		else
		{
			Debug.LogWarning(format);
		}
	}
	
	public static void w(object list)
	{
		if (!shouldLog)
		{
			return;
		}

		Debug.LogWarning(list);
	}

	// Log an error
	public static void e( string format, params object[] list)
	{
		// Errors ignore shouldLog and are always written.
		if( list.Length > 0 )
		{
			Debug.LogError(string.Format(format, list));
		}
		else
		{
			Debug.LogError(format);
		}
	}	
	
	public static void e(object list)
	{
		Debug.LogError(list);
	}
	
	#endregion

	/// <summary>
	/// The protocol library's lines, written here (its debug lines as info).
	/// </summary>
	class LibraryLog : ILog
	{
		public void LogDebug(string message) { i(message); }
		public void Log(string message) { i(message); }
		public void LogWarning(string message) { w(message); }
		public void LogError(string message) { e(message); }
	}
}
