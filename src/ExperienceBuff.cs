/*
 * Never-expiring buff that stores an experience multiplier, exposed through Multiplies. It
 * attaches an EXPEffect object at the unit's origin.
 */
using UnityEngine;

public class ExperienceBuff : Buff
{
	private float multiplies = 1f;
	
	public ExperienceBuff(BaseUnit unit, float multiplies)
	{
		this.multiplies = multiplies;
		
		GameObject expEffectPrefab = Resources.Load("EXPEffect") as GameObject;
		GameObject expEffect = GameObject.Instantiate(expEffectPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		expEffect.transform.parent = unit.transform;
		expEffect.transform.localPosition = Vector3.zero;
	}

	public float Multiplies { get { return multiplies; } }

    protected override bool Update()
    {
        // Always true, so CheckBuffs never removes this buff.
        return true;
    }
}
