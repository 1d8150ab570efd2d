/// <summary>
/// The archmage, whose cultist priests heal it; it attacks with its specials, picked by their rates.
/// </summary>
public class ArchmageBoss : BaseAttackBoss
{
}
