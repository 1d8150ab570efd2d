using UnityEngine;

#pragma warning disable
public class PilonSpawner : PointSpawner
{
    public override void SpawnAllEnemies()
    {
        base.SpawnAllEnemies();
        // The global spawner flag is turned off once all pylons have been spawned.
        EnemySpawner.isWorking = false;
    }

    protected override void OnEnemyDeath(NotificationCenter.Notification notification)
    {
        // Ignores deaths from this spawner while it is inactive, and deaths of units it did not
        // spawn.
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
                        onEnemyDied(enemy.GetComponent<BaseEnemy>());
                        break;
                    }
                }
                
            }
            // One is counted per death notification. Pylons revive and die again, so one pylon can
            // count more than once.
            dead++;
        }

        // The all-died callback fires on every death once the count reaches ShouldSpawn, not only
        // once.
        if (Dead >= ShouldSpawn && onAllEnemiesDied != null)
        {
            onAllEnemiesDied();
        }
    }
}
