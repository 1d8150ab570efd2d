/*
 * Picks tower wave presets and enemy levels from the current floor.
 */
using UnityEngine;

public class InfinityWaveSpawner : WaveEnemySpawner
{
	public int maxDiffFloors = 20;

	protected override WavePreset GetRandomPreset()
	{
		// Presets repeat every maxDiffFloors floors: with 20, floor 21 uses index 0.
		int diffLevel = (InfinityTowerGameManager.currentFloor - 1) % maxDiffFloors;
		return wavePresets[diffLevel];
    } 

    protected override int GetEnemyLevel(BaseEnemy enemy)
    {
        InfinityTowerGameManager manager = (InfinityTowerGameManager)BaseGameManager.current;
        return manager.enemyLevelPerWave[InfinityTowerGameManager.currentFloor - 1];
    }
}
