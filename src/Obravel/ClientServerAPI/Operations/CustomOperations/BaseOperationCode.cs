namespace Obravel.ClientServerAPI.Operations.CustomOperations {
    /// <summary>
    /// Operation codes as the library logs them; the game's codes are its own enum.
    /// </summary>
    public enum BaseOperationCode : byte {
    }
}
