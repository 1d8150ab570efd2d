/*
 * Plain data holder for a fight's outcome: kills, item names, win flag, potions, reward, time and
 * a mode tag.
 */
using UnityEngine;

public class FightResultInfo {
	public int kills = 0;
	public string[] items = new string[0];
	public bool win = true;
	public int hpPotions;
	public int mnPotions;
	public int reward = 0;
	public float time = 0;
	
	public enum Mode {
		HeroRevive,
		ObeliskRestore,
		TimeoutRevive,
		InfiniteTower,
	}
	public Mode mode = Mode.HeroRevive;
}
