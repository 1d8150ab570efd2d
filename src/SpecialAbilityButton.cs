using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using UnityEngine;

/// <summary>
/// A HUD button of one of the hero's special abilities: a click casts it; an ability not learned
/// yet shows its lock, and a click offers to unlock it once the hero's level allows.
/// </summary>
public class SpecialAbilityButton : MonoBehaviour
{
    public UISprite icon;
    public GameObject lockSprite;

    private Special special;

    public void Set(Special special)
    {
        this.special = special;
        icon.spriteName = special.spriteNamePrefix;
        CheckLock(false);
    }

    /// <summary>
    /// Shows the lock while the ability is not learned; a lock button (no ability) stays locked.
    /// The refresh argument is the HUD's (MainUI.RefreshSpecialsLocks).
    /// </summary>
    public void CheckLock(bool refresh)
    {
        lockSprite.SetActive(special == null || special.level < 1);
    }

    void OnClick()
    {
        if (special == null)
        {
            return;
        }
        if (special.level < 1)
        {
            // Offered from the hero level that unlocks it, as the ability screens read it: the
            // escape at 5, the others at 20.
            int unlockLevel = special.type == AbilityType.Escape ? AbilityHelper.UNLOCK_SPECIAL_1_LEVEL : AbilityHelper.UNLOCK_SPECIAL_2_LEVEL;
            if (AccountState.CurrentHeroLevel >= unlockLevel)
            {
                UIManager.TheMainUI.ShowAbilityUnlockMenu(special, true);
            }
            return;
        }
        if (Hero.Unit.mana >= special.ManaCost)
        {
            Hero.Unit.Special(special);
        }
    }
}
