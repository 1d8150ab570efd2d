/*
 * Formats and orders item stats, each an id, a modifier and an amount. The two comparers turn each
 * stat into an integer score and sort lower scores first, so they can order stat lists for armor
 * or weapon display. The string helpers scale armor by DefenceVisualMultiplier, round to an
 * integer, and add a coloured signed bonus after a unit's base value.
 */
using System;
using UnityEngine;

[Serializable]
public class InvStat
{
    /// <summary>
    /// Armor is shown ten times larger, so a def of 2.5 displays as 25.
    /// </summary>
    public const float DefenceVisualMultiplier = 10f;

    public enum Identifier
    {
        Damage = 0,
        Armor = 1,
        Health = 2,
        Mana = 3,
        Other = 4,
        FlyDistance = 5,
        HealthRegen = 6,
        ManaRegen = 7,
    }
    public enum Modifier
    {
        Added = 0,
        Percent = 1,
    }

    public Identifier    id;
    public Modifier      modifier;
    public float         amount;

    /// <summary>
    /// Lower score sorts first: armor gets -10000 and damage -5000, a negative amount adds 1000 and
    /// Percent adds 100, and the enum value breaks ties. Example: Armor Added 5 scores
    /// 1-10000=-9999 and Damage Percent 3 scores 0-5000+100=-4900, so armor comes first.
    /// </summary>
    public static int CompareArmor(InvStat a, InvStat b)
    {
        int result_a = (int)a.id;
        int result_b = (int)b.id;
        // добавим priority:
        //   - при сравнении брони:
        //   - - для armor - 10000
        //   - - для damage - 5000
        if (a.id == Identifier.Armor)
            result_a -= 10000;
        else if (a.id == Identifier.Damage)
            result_a -= 5000;
        if (b.id == Identifier.Armor)
            result_b -= 10000;
        else if (b.id == Identifier.Damage)
            result_b -= 5000;

        if (a.amount < 0f)
            result_a += 1000;
        if (b.amount < 0f)
            result_b += 1000;

        if (a.modifier == InvStat.Modifier.Percent)
            result_a += 100;
        if (b.modifier == InvStat.Modifier.Percent)
            result_b += 100;

        if (result_a < result_b) return -1;
        else if (result_a > result_b) return 1;
        else return 0;
    }

    /// <summary>
    /// Same scoring as CompareArmor with the damage and armor offsets swapped, so Damage Added
    /// scores -10000 and sorts before Armor Added at -4999.
    /// </summary>
    public static int CompareWeapon(InvStat a, InvStat b)
    {
        int result_a = (int)a.id;
        int result_b = (int)b.id;
        // добавим priority:
        //   - при сравнении оружия:
        //   - - для damage - 10000
        //   - - для armor - 5000
        if (a.id == Identifier.Damage)
            result_a -= 10000;
        else if (a.id == Identifier.Armor)
            result_a -= 5000;
        if (b.id == Identifier.Damage)
            result_b -= 10000;
        else if (b.id == Identifier.Armor)
            result_b -= 5000;

        if (a.amount < 0f)
            result_a += 1000;
        if (b.amount < 0f)
            result_b += 1000;

        if (a.modifier == InvStat.Modifier.Percent)
            result_a += 100;
        if (b.modifier == InvStat.Modifier.Percent)
            result_b += 100;

        if (result_a < result_b) return -1;
        else if (result_a > result_b) return 1;
        else return 0;
    }

    /// <summary>
    /// Each id pairs a unit field with the matching bonus field; ids other than these four return
    /// an empty string.
    /// </summary>
    public static string StatWithBonusToString(InvStat.Identifier type, BaseUnit unit, StatsBonus statsBonus)
    {
        switch (type)
        {
            case InvStat.Identifier.Damage:
                return StatToString(type, unit.str) + GetStatBonusString(type, statsBonus.str);

            case InvStat.Identifier.Armor:
                return StatToString(type, unit.def) + GetStatBonusString(type, statsBonus.def);

            case InvStat.Identifier.Health:
                return StatToString(type, unit.maxHealth) + GetStatBonusString(type, statsBonus.hp);

            case InvStat.Identifier.Mana:
                return StatToString(type, unit.maxMana) + GetStatBonusString(type, statsBonus.mp);
        }
        return string.Empty;
    }

    private static string GetStatBonusString(InvStat.Identifier type, float value)
    {
        if (type == InvStat.Identifier.Armor)
            value *= DefenceVisualMultiplier;

        // Rounding happens before the zero check, so a bonus of 0.4, or an armor bonus of 0.04
        // (0.4 after scaling), shows nothing.
        int roundedValue = Mathf.RoundToInt(value);
        if (roundedValue != 0)
            return " [f75047]" + (roundedValue > 0 ? "+ " : "- ") + Mathf.Abs(roundedValue) + "[-]";
        return string.Empty;
    }

    public static string StatToString(InvStat.Identifier type, float value)
    {
        if (type == InvStat.Identifier.Armor)
            value *= DefenceVisualMultiplier;

        return Mathf.RoundToInt(value).ToString();
    }
}
