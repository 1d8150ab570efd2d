/*
 * An ILog that records each message, prefixed by a letter for its level, so tests can assert what
 * the library wrote.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Utils;

namespace Game.Tests.Library
{
    /// <summary>
    /// The logger a caller of the protocol library hands in; keeps what is written.
    /// </summary>
    public class MemoryLog : ILog
    {
        public readonly List<string> Lines = new List<string>();

        public static MemoryLog Install()
        {
            var log = new MemoryLog();
            Obravel.ClientServerAPI.Utils.Log.Logger = log;
            // Enables all four levels, undoing any narrower level an earlier test left on the
            // static Log.
            Obravel.ClientServerAPI.Utils.Log.Level = LogLevel.Debug | LogLevel.Info | LogLevel.Warn | LogLevel.Error;
            return log;
        }

        public void LogDebug(string message) { Lines.Add("D " + message); }
        public void Log(string message) { Lines.Add("I " + message); }
        public void LogWarning(string message) { Lines.Add("W " + message); }
        public void LogError(string message) { Lines.Add("E " + message); }
    }
}
