/*
 * Spawns enemies wave by wave from a preset picked at random among those that match the hero's
 * level, using child transforms as named spawn points. SpawnAllEnemies starts the SpawnWave
 * coroutine, which first totals shouldSpawn. For each wave it then builds a prefab order by
 * priority and cycles through the wave's points, starting instantiate coroutines that are
 * throttled by the alive count and a per-mob delay. Between passes and between waves it waits for
 * a timer or until the wave's enemies are dead. OnEnemyDeath lowers the shared counters, updates
 * the progress bar and, once every enemy is dead, ends the level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

[ExecuteInEditMode]
public class WaveEnemySpawner : EnemySpawner
{
	/// <summary>
	/// Spawning pauses while _enemyAlive is above this, so up to 21 enemies can be alive at once.
	/// </summary>
	private const int maxEnemyAlive = 20;
	public WavePreset[] wavePresets;
	/// <summary>
	/// Filled from child names in Start, which must run before spawning; names must be unique
	/// because Add throws on a duplicate.
	/// </summary>
	private Dictionary<string, Transform> spawnPoints = new Dictionary<string, Transform>();
	public bool waveLogging;
	/// <summary>
	/// Set in the inspector; the next Update checks every wave point name once and clears the flag.
	/// </summary>
	public bool checkWavePoints;
	public float delaySpawn = 3.0f;
	private int _enemyInWave;
	private int _enemyAlive;

	protected virtual void Start()
	{
		for (int i = 0; i < transform.childCount; i++)
			spawnPoints.Add(transform.GetChild(i).name, transform.GetChild(i));
	}

	void Update()
	{
		if (checkWavePoints)
		{
			checkWavePoints = false;
			foreach (WavePreset preset in wavePresets)
			{
				foreach (Wave wave in preset.waves)
				{
					foreach (string wavePoint in wave.spawnPoints)
					{
						if (!spawnPoints.ContainsKey(wavePoint))
						{
							Debug.LogError("No spawn point with name: " + wavePoint +
							               " for wave: " + wave.name + " from preset: " + preset.name);
						}
					}
				}
			}
		}
	}

	public override void SpawnAllEnemies()
	{
		base.SpawnAllEnemies();
		UIManager.Instance.SetLevelProgress(0f);
		UIManager.Instance.SetLevelProgressVisible(true);

		StartCoroutine("SpawnWave");
	}

	public override void StopSpawn()
	{
		base.StopSpawn();

		StopAllCoroutines();
	}

	protected virtual WavePreset GetRandomPreset()
	{
		var filteredWavePresets = new List<WavePreset>();
		foreach (WavePreset wavePreset in wavePresets)
		{
			// Both bounds are inclusive: minLevel 3 and maxLevel 5 accept levels 3, 4 and 5.
			if (wavePreset.minLevel <= Hero.Unit.level && wavePreset.maxLevel >= Hero.Unit.level)
			{
				filteredWavePresets.Add(wavePreset);
			}
		}
		if (filteredWavePresets.Count < 1)
			return null;

		return filteredWavePresets[UnityEngine.Random.Range(0, filteredWavePresets.Count)];
	}

	List<GameObject> MakePrefabList(Wave wave)
	{
		foreach (Wave.EnemyInfo enemy in wave.enemiesInfo)
		{
			// spawnedCount serves as the remaining count for the draw below, and _enemyInWave adds
			// up across waves until SpawnWave resets it.
			enemy.spawnedCount = enemy.count;
			_enemyInWave += enemy.count;
		}

		var res = new List<GameObject>();
		var enemyInfosByPriority = new List<List<Wave.EnemyInfo>>();
		for (var i = 0; i <= Wave.maxPriority; i++)
			enemyInfosByPriority.Add(new List<Wave.EnemyInfo>());

		for (var i = 0; i < wave.enemiesInfo.Length; i++)
			enemyInfosByPriority[wave.enemiesInfo[i].priority].Add(wave.enemiesInfo[i]);
		// Higher priority groups are drawn first, so their enemies come earlier in the list.
		for (var priority = Wave.maxPriority; priority >= 0; priority--)
		{
			var enemyInfos = enemyInfosByPriority[priority];
			var enemyCount = 0;
			for (var i = 0; i < enemyInfos.Count; i++)
				enemyCount += enemyInfos[i].count;

			while (enemyCount > 0)
			{
				// Weighted draw: with A at 2 remaining and B at 1, an index of 0 or 1 gives A and
				// an index of 2 gives B, so each prefab's odds follow its remaining count.
				int index = Random.Range(0, enemyCount);
				int offset = 0;
				for (var i = 0; i < enemyInfos.Count; i++)
				{
					offset += enemyInfos[i].spawnedCount;
					if (offset > index)
					{
						res.Add(enemyInfos[i].prefab);
						enemyInfos[i].spawnedCount--;
						enemyCount--;
						break;
					}
				}
			}
		}

		return res;
	}

	IEnumerator SpawnWave()
	{
		_enemyAlive = 0;
		_enemyInWave = 0;
		shouldSpawn = 0;
		yield return new WaitForSeconds(delaySpawn);

		WavePreset randomPreset = GetRandomPreset();
		if (randomPreset == null)
			yield break;

		Wave[] rWaves = randomPreset.waves;

		// The total over all waves is counted up front so the progress ratio covers the whole
		// preset.
		foreach (Wave wave in rWaves)
			foreach (Wave.EnemyInfo info in wave.enemiesInfo)
				shouldSpawn += info.count;

		for (int j = 0; j < rWaves.Length; j++)
		{
			var wave = rWaves[j];

			SpawnType spawnType = wave.spawnType;

			List<GameObject> prefabs = MakePrefabList(wave);

			if (waveLogging)
			{
				NGUIDebug.Log("Wave spawn: " + wave.name);
			}

			// Each pass places at most one enemy per spawn point, and passes repeat until the list
			// is empty.
			while (prefabs.Count > 0)
			{
				int i = 0;
				while (i < wave.spawnPoints.Length && prefabs.Count > 0)
				{
					while (_enemyAlive > maxEnemyAlive)
						yield return new WaitForSeconds(0.1f);

					Transform pointTransform;

					if (spawnPoints.ContainsKey(wave.spawnPoints[i]))
					{
						pointTransform = spawnPoints[wave.spawnPoints[i]];
					}
					else
					{
						// A missing point name falls back to the previous entry in the wave's
						// list, or to the next entry for the first point.
						int key = i > 0 ? i - 1 : i + 1;
						pointTransform = spawnPoints[wave.spawnPoints[key]];
						Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Spawn point not found, key: {0} in wave {1}",
						                 wave.spawnPoints[i], wave.name);
					}

					if (spawnType == SpawnType.RandomJump)
					{
						if (Random.Range(0, 2) == 0)
						{
							StartCoroutine(InstantiateEnemy(prefabs[0], pointTransform, pointTransform.gameObject));
						}
						else
						{
							StartCoroutine(InstantiateEnemyWithJump(prefabs[0], pointTransform, pointTransform.gameObject));
						}
					}
					else if (spawnType == SpawnType.WithoutJump)
					{
						StartCoroutine(InstantiateEnemy(prefabs[0], pointTransform, pointTransform.gameObject));
					}

					// Counted when the spawn coroutine starts, not when the enemy appears.
					_enemyAlive++;

					// Zero is rewritten to 0.1 on the shared Wave object, while a negative value
					// skips the delay.
					if (wave.mobRespawnTime == 0)
						wave.mobRespawnTime = 0.1f;

					if (wave.mobRespawnTime > 0)
					{
						yield return new WaitForSeconds(wave.mobRespawnTime);
					}
					
					prefabs.RemoveAt(0);
					i++;
				}
				if (prefabs.Count <= 0)
				{
					break;
				}

				// wait until all mobs on this wave are dead or point respawn time is up
				yield return StartCoroutine(WaitForTimeOrUntilDeath(wave.pointRespawnTime));

			}
			
			// wait until all mobs on this wave are dead or wave respawn time is up
			yield return StartCoroutine(WaitForTimeOrUntilDeath(wave.waveRespawnTime));
		}
	}

	IEnumerator WaitForTimeOrUntilDeath(float duration)
	{
		var startTime = Time.time;
		while (Time.time - startTime < duration)
		{
			// Ends the wait early once every enemy counted so far has died.
			if (_enemyInWave <= 0)
				break;

			// Polled every 0.3 seconds, so a wait can run up to that much past the duration.
			yield return new WaitForSeconds(0.3f);
		}
	}

	protected override void OnEnemyDeath(NotificationCenter.Notification notification)
	{
		base.OnEnemyDeath(notification);

		_enemyInWave--;
		_enemyAlive--;

		// 1f forces float division: 5 dead of 20 gives 0.25.
		UIManager.Instance.SetLevelProgress(1f * Dead / ShouldSpawn);

		if (Dead >= ShouldSpawn)
		{
			// An InfinityWaveSpawner keeps its object and pins progress at full, while any other
			// spawner hides the bar and destroys itself.
			if (this is InfinityWaveSpawner)
			{
				UIManager.Instance.SetLevelProgress(1f);
			}
			else
			{
				UIManager.Instance.SetLevelProgressVisible(false);
				Destroy(gameObject);
			}

			// Unsubscribes so that later deaths no longer reach this spawner.
			DelegateNotificationCenter.DefaultCenter.RemoveObserver("OnEnemyDeath",
			                                                        OnEnemyDeath);
		}
	}

	void OnGUI()
	{

	}
}
