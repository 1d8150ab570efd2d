/// <summary>
/// The error code that the social connect callback gets when it succeeded.
/// </summary>
public static class NetworkError
{
    public const int Ok = ErrorCode.Ok;
}
