/// <summary>
/// The parts of a hero's costume that a network player's model is dressed in; a promotion's costume
/// items carry these ids and are not offered in the inventory.
/// </summary>
public enum CustomNetworkPrefab
{
    Cape = 400,
    Pants,
    Armor,
    Boots,
    Gloves,
}
