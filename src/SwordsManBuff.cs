/*
 * Timed buff that adds a fixed armor value for its duration; aura prefab paths go to DurationBuff.
 */
using UnityEngine;

public class SwordsManBuff : DurationBuff {
	private float armorIncrease;

    public SwordsManBuff(BaseUnit unit, float armorIncrease, float duration, string abilityAuraPrefabPath, string targetAuraPrefabPath)
		: base(unit, duration, abilityAuraPrefabPath, targetAuraPrefabPath)
    {
		this.armorIncrease = armorIncrease;
    }

	public override StatsBonus GetBonus ()
	{
		// Only the fourth stat slot is raised; all the others stay zero.
		return new StatsBonus(0, 0, 0, armorIncrease, 0);
	}
}
