/// <summary>
/// What a store purchase bought, as the analytics events name it.
/// </summary>
public enum RealMoneyPurchase
{
    Gold,
    Premium,
    PromotionPurchase,
}
