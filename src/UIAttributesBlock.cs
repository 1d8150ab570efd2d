/*
 * Fills a hero attributes panel from the account's stored view of the given hero type. Level is
 * derived from experience, and progress toward the next level is shown as a percent. Each of the
 * four combat stats is formatted from the base unit together with the bonus from the hero's
 * current inventory.
 */
using UnityEngine;
using Epic.DataCommon;
using Epic.DataCommon.Types;

public class UIAttributesBlock : MonoBehaviour{
	public UILabel elementLabel;
	public UILabel attackTypeLabel;
	public UILabel levelLabel;
	public UILabel experienceLabel;
	public UILabel attackLabel;
	public UILabel defenceLabel;
	public UILabel hpLabel;
	public UILabel mpLabel;
	
	public void Set(HeroType type, BaseUnit baseUnit) {
		HeroView view = AccountState.GetHeroViewByType(type);
		var experienceInfo = Epic.DataCommon.Helpers.ExpHelper.Calc(view.Exp);
		
		this.elementLabel.text = type.GetElement().NameColored();
		this.attackTypeLabel.text = type.AttackType();
		this.levelLabel.text = experienceInfo.level.ToString();
		
		this.experienceLabel.text = HeroLevel.GetProgress(view).ToString() + "%";	
		// The bonus is calculated once and shared by all four stat labels below.
		StatsBonus bonus = view.HeroInventory.CalculateStatsBonus();
		attackLabel.text = InvStat.StatWithBonusToString(InvStat.Identifier.Damage, baseUnit, bonus); 
		defenceLabel.text = InvStat.StatWithBonusToString(InvStat.Identifier.Armor, baseUnit, bonus);
		hpLabel.text = InvStat.StatWithBonusToString(InvStat.Identifier.Health, baseUnit, bonus);
		mpLabel.text = InvStat.StatWithBonusToString(InvStat.Identifier.Mana, baseUnit, bonus);
	}
	
	
}
