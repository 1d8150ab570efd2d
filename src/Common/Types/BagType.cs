namespace Common.Types
{
    /// <summary>
    /// The bag that a dark tower floor gives; BagNone (0) is a floor without one.
    /// </summary>
    public enum BagType : byte
    {
        BagNone = 0
    }
}
