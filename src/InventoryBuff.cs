/// <summary>
/// Permanent buff whose bonus is recomputed from the inventory on every GetBonus call.
/// </summary>
public class InventoryBuff : Buff
{
    private Inventory inventory;

    public InventoryBuff()
    {
    }

    public InventoryBuff(Inventory inventory)
    {
        this.inventory = inventory;
    }

    public override StatsBonus GetBonus()
    {
        return inventory.CalculateStatsBonus();
    }

    protected override bool Update()
    {
        return true;
    }
}
