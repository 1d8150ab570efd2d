/*
 * Timed RegenBuff with a percent increase; its first value is fixed at -1.
 */
using UnityEngine;

public class WizardBuff : RegenBuff {

    public WizardBuff(BaseUnit unit, float persentIncrease, float duration, string abilityAuraPrefabPath, string targetAuraPrefabPath)
        : base(unit, -1, persentIncrease, duration, abilityAuraPrefabPath, targetAuraPrefabPath)
    {}
}
