/// <summary>
/// Buff that adds fixed amounts to the unit's hp and mana regeneration until StopBuff is called. On
/// the next CheckBuffs pass, ApplyOnEnd subtracts the same amounts. It is not a DurationBuff, so
/// repeated adds stack.
/// </summary>
public class WingsBuff : Buff
{
    private float hpRegDelta;
    private float mpRegDelta;

    private bool isActive = true;
    
    public WingsBuff(BaseUnit unit, float hpReg, float mpReg)
    {
        this.hpRegDelta = hpReg;
        this.mpRegDelta = mpReg;

        unit.regenHp += this.hpRegDelta;
        unit.regenMana += this.mpRegDelta;
    }

    protected override bool Update()
    {
        return isActive;
    }

    protected override void ApplyOnEnd(BaseUnit unit)
    {
        // Subtracts exactly the stored deltas, undoing the constructor's change even if other code
        // altered regeneration meanwhile.
        unit.regenHp -= this.hpRegDelta;
        unit.regenMana -= this.mpRegDelta;

    }
    public void StopBuff()
    {
        isActive = false;
    }
}
