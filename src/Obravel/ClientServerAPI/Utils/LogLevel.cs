namespace Obravel.ClientServerAPI.Utils {
    using System;

    /// <summary>
    /// Log levels as flags: Log.Level holds the set of levels that are written.
    /// </summary>
    [Flags]
    public enum LogLevel {
        Debug = 1,
        Info = 2,
        Warn = 4,
        Error = 8
    }
}
