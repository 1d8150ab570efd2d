using System;
using Epic.DataCommon.Types;
using UnityEngine;

/// <summary>
/// The skill trainer's list of the leader's abilities (ScreenController's AbilityUnlock): a button for each,
/// named after its AbilityType, opens its details (AbilityDetails), where it is unlocked or upgraded.
/// </summary>
public class AbilityListScreen : UIScreen
{
    private void ShowAbility(GameObject button)
    {
        AbilityType type = (AbilityType)Enum.Parse(typeof(AbilityType), button.name);
        ScreenController.LoadScreen(NPC.ScreenNames.AbilityDetails, Hero.Unit.AbilityWithType(type));
    }
}
