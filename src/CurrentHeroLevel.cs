/// <summary>
/// A HeroLevel whose hero is always the account's current hero.
/// </summary>
public class CurrentHeroLevel : HeroLevel
{
	public override HeroView Hero { get {return AccountState.CurrentHero;} }
}
