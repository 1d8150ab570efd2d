namespace Obravel.ClientServerAPI.Utils {
    /// <summary>
    /// Where Log writes; the library's caller hands one in through Log.Logger.
    /// </summary>
    public interface ILog {
        void LogDebug(string message);

        void Log(string message);

        void LogWarning(string message);

        void LogError(string message);
    }
}
