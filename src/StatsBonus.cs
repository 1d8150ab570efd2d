/*
 * Holds five float stat totals, each defaulting to zero. ApplyStats adds Health, Mana, Damage and
 * Armor amounts into hp, mp, str and def and ignores any other id; Sum and TavernSum combine the
 * totals.
 */
using System.Collections.Generic;

[System.Serializable]
public class StatsBonus
{
	public StatsBonus(float hp = 0, float mp = 0, float str = 0, float def = 0, float con = 0)
	{
		this.hp = hp;
		this.mp = mp;
		this.str = str;
		this.def = def;
		this.con = con;
	}
	
	public float hp;
	public float mp;
	public float str;
	public float def;
	public float con;
	
	public void ApplyStats(List<InvStat> stats)
	{
		foreach(var stat in stats)
		{
			switch(stat.id)
			{
				case InvStat.Identifier.Health:
				        hp += stat.amount;
				    break;
				case InvStat.Identifier.Mana:
				        mp += stat.amount;
				    break;
				case InvStat.Identifier.Damage:
					    str += stat.amount;
					break;
				case InvStat.Identifier.Armor:
					    def += stat.amount;
					break;
				default:
					break;
			}
		}
	}
	
	public float Sum
	{
		get { return str + def + hp + mp; }
	}
	
	public float TavernSum()
	{
		// For example, str 2, def 1, hp 12 and mp 1 give 6 + 1 + 2 + 2 = 11.
		return str * 3 + def + hp / 6f + mp * 2;
	}
	
	/// <summary>
	/// Accumulates into this instance and returns the argument sb.
	/// </summary>
	public StatsBonus Add(StatsBonus sb)
	{
		this.hp += sb.hp;
		this.mp += sb.mp;
		this.str += sb.str;
		this.def += sb.def;
		this.con += sb.con;
		
		return sb;
	}
	
	public void Clear()
	{
		this.hp = 0;
		this.mp = 0;
		this.str = 0;
		this.def = 0;
		this.con = 0;
	}
	
	public override string ToString()
	{
		return string.Format("hp: {0}; mp: {1}; str: {2}; def: {3}; con: {4}", this.hp, this.mp, this.str, this.def, this.con);
	}
}
