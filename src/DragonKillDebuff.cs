/*
 * Drains a unit's health every frame while it lives, then triggers a killing hit once health is
 * pinned at 1. It grants no stat bonus.
 */
using UnityEngine;

public class DragonKillDebuff : Buff
{
	private float hpDecreaseRate;
	private BaseUnit unit;

	//Debuff
	public DragonKillDebuff(BaseUnit unit,float persentDecrease, string abilityAuraPrefabPath, string targetAuraPrefabPath = null)
	{
		GameObject abilityAuraPrefab = (GameObject)Resources.Load(abilityAuraPrefabPath);
		GameObject targetAuraPrefab = (GameObject)Resources.Load(targetAuraPrefabPath);
		if (abilityAuraPrefab != null)
			ScrollMagic.BaseAbility(abilityAuraPrefab, targetAuraPrefab, unit, 100000.0f);
		
		this.unit = unit;
		// The percent becomes a fraction, so 25 gives 0.25 and a quarter of base hp is lost per
		// second.
		this.hpDecreaseRate = persentDecrease/100;
	}

	public override StatsBonus GetBonus()
	{
		return new StatsBonus(0f, 0f, 0f, 0f, 0f);
	}

	protected override bool Update()
	{
		if (!unit.IsDead)
		{
			unit.hp = Mathf.Max(1, unit.hp - hpDecreaseRate*unit.BaseStats.hp*Time.deltaTime);
			if (unit.hp == 1)
				unit.ApplyDamageOnUnit(unit); //kill him
			return true;
		}
		return false;
	}
}
