/*
 * Regular mob drop. One roll picks at most one loot kind by walking lootProbability as cumulative
 * weights, with enum values in ascending order. It then throws gold, a bag, a silver bag, a
 * crystal, multiplied gold or a plain item. Subclasses can change amounts through the virtual
 * throw methods.
 */
using System;
using UnityEngine;

public class MobLootGenerator : LootGenerator
{
	/// <summary>
	/// Indices match lootPrefab. By default there is a 10% hp crystal drop and a 90% chance of
	/// nothing.
	/// </summary>
	public float[] lootProbability = new float[]{ 0f, 0.1f, 0f,0f,0f,0f,0f };
	
	protected virtual void ThrowGold(int index = 0)
	{
        CoinsController coinsController = ThrowItem(lootPrefab[index], transform.position).GetComponent<CoinsController>();
        coinsController.amount = (int)(baseGold * (1 + GetComponent<BaseUnit>().level * 0.033f));
    }

    protected virtual void ThrowCrystal(int index = 4)
    {
        DiamondController diamondController = ThrowItem(lootPrefab[index], transform.position).GetComponent<DiamondController>();
        diamondController.crystalCount = baseCrystal;
    }

    protected virtual void ThrowGoldXN(int index = 0)
    {
        CoinsController coinsController = ThrowItem(lootPrefab[index], transform.position).GetComponent<CoinsController>();
        coinsController.amount = baseGold;
    }

    public override void GenerateLoot()
    {
        if (AccountState.isTutorial) return;
		
		float sum = 0;
		// Example with weights {0.2, 0.1}: rand 0.25 misses the sum 0.2, then falls under 0.3, so
		// index 1 drops.
		float rand = UnityEngine.Random.Range(0f, 0.999f);
		foreach (int loot in Enum.GetValues(typeof(LootType)))
		{
			// Enum values past the array's end are skipped.
			if(loot >= lootProbability.Length) continue;
			
			sum+=lootProbability[loot];
			if(rand < sum)
			{
				if(loot == 0)
				{
					ThrowGold(loot);
					EffectsManager.instance.PlaySFX("GoldSFX");
				}else if(loot == 3)
				{
					// If the limit is reached the roll is still used up, and nothing drops.
					if(BaseGameManager.current.AvailableBags(false))
					{
						BaseGameManager.current.generatedBags++;
						ThrowItem(lootPrefab[loot], transform.position);
					}
				}else if(loot == 6)
				{
					if(BaseGameManager.current.AvailableSilverBags())
					{
						BaseGameManager.current.generatedSilverBags++;
						ThrowItem(lootPrefab[loot], transform.position);
					}
				}else if(loot == 4)
				{
					ThrowCrystal(loot);
				}else if(loot == 5)
				{
					// Multiplied gold uses the coins prefab at index 0. The base version drops a
					// flat baseGold.
					ThrowGoldXN(0);
					EffectsManager.instance.PlaySFX("GoldSFX");
				}
				else
				{
					ThrowItem(lootPrefab[loot], transform.position);
				}
				break;
			}
		}
    }
	
}
