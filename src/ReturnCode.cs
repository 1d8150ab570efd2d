/// <summary>
/// The return code of a reply that succeeded (ErrorCode.Ok), as the finish handlers compare it.
/// </summary>
public static class ReturnCode
{
    public const short Ok = ErrorCode.Ok;
}
