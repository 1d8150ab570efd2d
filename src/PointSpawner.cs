/// <summary>
/// A spawner that also tells of each of its enemies when that one dies.
/// </summary>
public class PointSpawner : EnemySpawner
{
    public System.Action<BaseEnemy> onEnemyDied;

    protected override void OnEnemyDeath(NotificationCenter.Notification notification)
    {
        if (onEnemyDied != null && spawnedEnemies.Contains(notification.sender.gameObject))
        {
            onEnemyDied((BaseEnemy)notification.sender);
        }
        base.OnEnemyDeath(notification);
    }
}
