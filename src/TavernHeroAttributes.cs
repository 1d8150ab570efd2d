/*
 * Fills the tavern panel with a hero doll's element, attack type, level and final stats, and works
 * out its hire price. SetUnitStats resets gold and crystals on every call. PartyScreen then reads
 * them and Price to choose the confirmation text and build the purchase request.
 */
using UnityEngine;

using Epic.DataCommon.Types;
using Epic.DataCommon;
using Epic.DataCommon.Helpers;

public class TavernHeroAttributes : MonoBehaviour
{
    #region members

    public UILabel elementTxt;
    public UILabel attackTxt;
    public UILabel levelTxt;
    public UILabel damageTxt;
    public UILabel armorTxt;
    public UILabel healthTxt;
    public UILabel manaTxt;
    public UILabel costTxt;
    public UISprite currencySprite;

    [HideInInspector]
    public int gold = 0;
    [HideInInspector]
    public int crystals = 0;

    #region properties
    /// <summary>
    /// SetUnitStats always leaves crystals at 0, so after it the price is gold only.
    /// </summary>
    public Funds Price { get { return new Funds(gold, crystals, 0); } }
    #endregion

    #endregion

    #region methods

    public void SetUnitStats(BaseUnit unit, bool isFriend, HeroView heroView)
    {
        elementTxt.text = EnumExtensions.NameColored(unit.GetHeroType().GetElement());
        
        int up;

        StatsBonus baseStats = unit.FinalStats;

        damageTxt.text = InvStat.StatToString(InvStat.Identifier.Damage, baseStats.str);
        armorTxt.text = InvStat.StatToString(InvStat.Identifier.Armor, baseStats.def);
        healthTxt.text = InvStat.StatToString(InvStat.Identifier.Health, baseStats.hp);
        manaTxt.text = InvStat.StatToString(InvStat.Identifier.Mana, baseStats.mp);
        attackTxt.text = unit.GetHeroType().AttackType();
        levelTxt.text = unit.level.ToString();

        StatsBonus avgStats = Hero.Unit.FinalStats;


        crystals = 0;
        gold = 0;

        Vector3 pos = Vector3.zero;

        // Heroes the account already owns are free: the currency icon is hidden and the label
        // moves to x = 0. Priced heroes put the label at x = 20, beside the icon.
        if (AccountState.GetMyHeroes().Contains(heroView))
        {
            currencySprite.gameObject.SetActive(false);
            pos = costTxt.transform.localPosition; 
            pos.x = 0.0f;
            costTxt.text = Language.Get("Screens:Tavern.Free");
            costTxt.transform.localPosition = pos;

        }
        else
        {
            currencySprite.gameObject.SetActive(true);
            pos = costTxt.transform.localPosition; 
            pos.x = 20.0f;
            costTxt.transform.localPosition = pos;
            float sum = baseStats.TavernSum();

            float rate = 0.0f;

            // tierMod averages the four stat ratios against the current hero, so a hero whose
            // stats match the current hero's scores 1.0.
            float tierMod = ((StatRatio(baseStats.def, avgStats.def) + StatRatio(baseStats.str, avgStats.str) + StatRatio(baseStats.hp, avgStats.hp) + StatRatio(baseStats.mp, avgStats.mp)) / 4.0f);

            if (sum <= 750) //Tavern Trash
                rate = 0.05f;
            else if (sum <= 1000) //Token
                rate = 0.1f;
            else if (sum <= 1350) //WoodShop
                rate = 0.3f;
            else if (sum <= 1700) //Fair
                rate = 0.5f;
            else if (sum <= 2400) //Mine
                rate = 0.7f;
            else if (sum <= 3200) //Temple
                rate = 0.9f;
            else //Nova
                rate = 1.1f;

            float base_cost = tierMod * rate * sum;

            // Costs above 4000 grow at a fifth of the rate, then the result is truncated and
            // capped at 10000. For example, a sum of 1200 gives rate 0.3, so with tierMod 1.0 the
            // cost is 360, or 180 for a friend. A base of 6000 becomes 4000 + 2000 / 5 = 4400.
            if (base_cost > 4000) base_cost = 4000 + (base_cost - 4000) / 5;

            gold = Mathf.Min((int)base_cost, 10000);

            if (isFriend)
                gold /= 2;
            currencySprite.spriteName = "coins_smiley";
            currencySprite.MakePixelPerfect();
            costTxt.text = gold.ToString();
        }
    }

    /// <summary>
    /// Ratio of a stat to the current hero's; a zero stat on the current hero counts as equal.
    /// </summary>
    private static float StatRatio(float stat, float avg)
    {
        return avg != 0 ? stat / avg : 1.0f;
    }

    #endregion
}
