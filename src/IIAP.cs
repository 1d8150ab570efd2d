/// <summary>
/// A platform's in-app billing front (IAPAndroid): it loads the store's products for the resource
/// shop and the promotions.
/// </summary>
public interface IIAP
{
}
