/// <summary>
/// The result of a reply that succeeded, as the tavern compares it.
/// </summary>
public enum OperationResultCode : short
{
    Ok = ErrorCode.Ok
}
