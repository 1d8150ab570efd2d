namespace Common.Types
{
    /// <summary>
    /// Flags that mark ratings, sent as a short with an achievements request.
    /// </summary>
    [System.Flags]
    public enum RatingFlagType : short
    {
    }
}
