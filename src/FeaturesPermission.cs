/*
 * Gates NPC features by the current hero's level and builds the localized message shown when
 * access is denied. Allow and DeniedMessage share one table of minimum levels, which is also the
 * number formatted into the message.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

using Epic.DataCommon.Types;

public class FeaturesPermission : MonoBehaviour 
{
    /// <summary>
    /// Minimum hero level per NPC type; types absent from this table are always allowed.
    /// </summary>
    static Dictionary<NpcType, int> permissions = new Dictionary<NpcType, int>() 
    {
        {NpcType.Tavern,            3},
        {NpcType.SkillUpgrade,      8},
		{NpcType.WeaponUpgrade,     7}
    };



    public static bool Allow(NpcType type)
    {
        // For example at level 7 Tavern (3) and WeaponUpgrade (7) are allowed while SkillUpgrade
        // (8) is not.
        int lvl = AccountState.CurrentHeroLevel;
        
        if (permissions.ContainsKey(type))
        {
            return lvl >= permissions[type];
        }
        else
        {
            return true;
        }
    }

	public static string DeniedMessage(NpcType type, NPC.ScreenNames screenType = NPC.ScreenNames.None)
	{
		// The key starts as "Hero:LevelDeny." and grows, for example to "Hero:LevelDeny.Skills"
		// or, with a screen, "Hero:LevelDeny.Skills." plus the screen name.
		StringBuilder strBuilder = new StringBuilder("Hero:LevelDeny.", 3);
		
        switch (type)
        {
            case NpcType.Tavern:
                strBuilder.Append("Tavern");
                break;
                
            case NpcType.SkillUpgrade:
                strBuilder.Append("Skills");
                break;
                
			case NpcType.WeaponUpgrade:
				strBuilder.Append("Craft");
				break;
				
            default:
                Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to find message for: {0}.", type);
                // Types without a message log an error and return fixed English text that does not
                // pass through Language.
                return "You will be able to use this feature later";
        }

		if (screenType != NPC.ScreenNames.None)
		{
			strBuilder.Append("." + screenType);
		}
		
		// Only the three keyed types reach here, so the table lookup finds the required level,
		// which is passed as the format argument.
		return Language.GetFormatted(strBuilder.ToString(), permissions[type]);
	}
}
