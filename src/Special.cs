/*
 * Models a serializable hero ability. Its localized text comes from language keys built from its
 * name. Its mana cost scales linearly with level, at a rate set by its type. Named float
 * parameters grow multiplicatively with level. Callers read parameters through the string indexer,
 * which logs a warning and returns 0 for unknown keys.
 */
using System;
using System.Collections.Generic;
using Epic.DataCommon.Types;
using UnityEngine;

[Serializable]
public class Special : System.Object {
    public string name;
    public AbilityType type;
    public string spriteNamePrefix;
    public string title { get { return Language.Get("Hero:Ability."+name+".Title"); }}
    public string description { get { return Language.Get("Hero:Ability."+name+".Description"); }}
    public string effectFormat { get { return Language.Get("Hero:Ability."+name+".EffectFormat"); }}
    /// <summary>
    /// At level 1 neither the mana cost nor the parameters are scaled.
    /// </summary>
    public int level = 1;
    public float manaCost = 30;
    public float cooldown = 1;
	public List<Param> parameters = new List<Param>();
	public List<Param> levelIncrease = new List<Param>();
    public Special (string name, float manaCost) {
        this.name = name;
        this.manaCost = manaCost;
    }
    public override string ToString ()
    {
        return name;
    }
	public float ManaCost {
		get { 
            float multiplier;
            switch(type) {
                case AbilityType.Directional:
                multiplier = 0.09f;
                break;
                case AbilityType.Escape:
                multiplier = 0.07f;
                break;
                default:
                multiplier = 0.02f;
                break;
            }
			// Example: Directional, manaCost 30, level 3 gives 30*(1+2*0.09) = 35.4.
			return manaCost*(1+(level-1)*multiplier);
		}
	}
	public bool HasParam (string key) {
		foreach(Param param in parameters) {
			if(param.name.Equals(key)) return true;
		}
		return false;
	}
	public float this[ string key ]
	{
		get{ 
			foreach(Param param in parameters) {
				if(param.name.Equals(key)) {
					float level1value = param.value;
					// Each matching increase multiplies once per level above 1, so duplicate
					// entries compound. Example: value 10, increase 1.1, level 3 gives 12.1.
					foreach(Param increase in levelIncrease) {
						if(increase.name.Equals(key)) {
							for(int i=1; i<level; i++) {
								level1value *= increase.value;
							}
						}
					}
					return level1value;
				}
			}
			Log.w ("Special " + this + " param " + key + " not found");
			return 0;
		}

	}
    [Serializable]
	public class Param: System.Object {
		public string name;
		public float value;
    }
}
