/// <summary>
/// Keys of the buy and sell item replies; they share ParameterCode's numbers (Item, ItemId).
/// </summary>
public enum ResponseKey : byte
{
	ItemList = 175,
	ProxyId = 185,
	ItemData = 1
}
