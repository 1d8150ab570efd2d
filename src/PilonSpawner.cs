/*
 * Counts pylon deaths for a point spawner so that each spawned pylon counts once, however often it
 * revives and dies again. The set of counted pylons is emptied on every SpawnAllEnemies. After
 * spawning, EnemySpawner.isWorking is set to false.
 */
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable
public class PilonSpawner : PointSpawner
{
    private readonly HashSet<GameObject> deadPylons = new HashSet<GameObject>();

    public override void SpawnAllEnemies()
    {
        deadPylons.Clear();
        base.SpawnAllEnemies();
        EnemySpawner.isWorking = false;
    }

    protected override void OnEnemyDeath(NotificationCenter.Notification notification)
    {
        // Notifications are ignored while this spawner is inactive or when the sender was not
        // spawned by it.
        if (!gameObject.activeSelf || !spawnedEnemies.Contains(notification.sender.gameObject))
        {
            return;
        }
        if (spawnedEnemies.Contains(notification.sender.gameObject))
        {
            if (onEnemyDied != null)
            {
                foreach (GameObject enemy in spawnedEnemies) 
                {
                    if (enemy == notification.sender.gameObject) 
                    {
                        // onEnemyDied is called on every death of a spawned pylon, including
                        // repeat deaths, before the once-only count.
                        onEnemyDied(enemy.GetComponent<BaseEnemy>());
                        break;
                    }
                }
                
            }
            // One is counted per pylon. Pylons revive and die again, but one pylon is counted only
            // once.
            if (deadPylons.Add(notification.sender.gameObject))
            {
                dead++;
            }
        }

        // With 3 pylons where one dies twice and each other dies once, dead reaches 3. Once Dead
        // reaches ShouldSpawn, each later death notification invokes onAllEnemiesDied again.
        if (Dead >= ShouldSpawn && onAllEnemiesDied != null)
        {
            onAllEnemiesDied();
        }
    }
}
