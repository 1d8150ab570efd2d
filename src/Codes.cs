/// <summary>
/// Codes that the game managers check: the finish of a PvE mission as a request, and the results the
/// server gives that are no plain failure.
/// </summary>
public static class Codes
{
    public enum OperationRequest : byte
    {
        FinishPVEMission = OperationCode.FinishLevel
    }

    public enum OperationResult : short
    {
        /// <summary>
        /// The finish of a lost mission, or of one played offline, was taken without a reward
        /// (CustomNetwork.PostProcessFinishLevel takes 0 and 1).
        /// </summary>
        NotEnoughResources = 1,
        /// <summary>The account is in a fight on another device, so this sign-in is ignored.</summary>
        InCombo = 0x7FCE,
        /// <summary>The server can't let the account play now; the client may try again.</summary>
        NotSafeToGame = 0x7FCD
    }
}
