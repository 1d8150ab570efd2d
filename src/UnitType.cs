/// <summary>
/// Which side a unit fights on; an EnemiesCollector targets the types in its targetEnemyTypes. None
/// keeps a unit out of every search (a spawning or reviving mob).
/// </summary>
public enum UnitType
{
    None,
    Hero,
    NetworkHero,
    Enemy
}
