using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns a level's enemies and tells when all of them have died. The spawner's children are its
/// spawn points: each enemy of the list appears at the next point, born in the birth effect, at the
/// level the mission gives its kind. Without a collider it spawns when the level starts; with one,
/// when the hero walks in (StartSpawn).
/// </summary>
public class EnemySpawner : MonoBehaviour
{
    /// <summary>Whether a spawner is at work in the scene.</summary>
    public static bool isWorking;

    public GameObject[] enemies = new GameObject[0];
    /// <summary>Seconds the birth effect plays before the enemy stands in it.</summary>
    public float birthTime = 0.5f;
    /// <summary>How far, and for how long, an enemy spawned with a jump leaps forward from its point.</summary>
    public float jumpDistance = 4f;
    public float jumpTime = 0.6f;

    public System.Action<BaseEnemy> onEnemySpawned;
    public System.Action onAllEnemiesDied;

    protected List<GameObject> spawnedEnemies = new List<GameObject>();
    protected int shouldSpawn;
    protected int dead;

    public int ShouldSpawn
    {
        get { return shouldSpawn; }
    }

    public int Dead
    {
        get { return dead; }
    }

    public bool AreAllDead()
    {
        return shouldSpawn > 0 && dead >= shouldSpawn;
    }

    public virtual void SpawnAllEnemies()
    {
        isWorking = true;
        spawnedEnemies.Clear();
        shouldSpawn = 0;
        dead = 0;
        DelegateNotificationCenter.DefaultCenter.RemoveObserver("OnEnemyDeath", OnEnemyDeath);
        DelegateNotificationCenter.DefaultCenter.AddObserver(OnEnemyDeath, "OnEnemyDeath");

        for (int i = 0; i < enemies.Length; i++)
        {
            Transform point = transform.childCount > 0 ? transform.GetChild(i % transform.childCount) : transform;
            shouldSpawn++;
            StartCoroutine(InstantiateEnemy(enemies[i], point, point.gameObject));
        }
    }

    public virtual void StopSpawn()
    {
        isWorking = false;
    }

    protected virtual int GetEnemyLevel(BaseEnemy enemy)
    {
        if (AccountState.isDungeon)
        {
            return LevelDungeonGameManager.MobLevel;
        }
        MissionDetails details = BaseGameManager.current == null ? null : BaseGameManager.current.details;
        return details == null ? enemy.level : details.GetLevel(enemy.mobType);
    }

    /// <summary>The enemy stands in its birth effect once that has played; a spawner without one brings it at once.</summary>
    protected IEnumerator InstantiateEnemy(GameObject prefab, Transform point, GameObject birthPlace)
    {
        BirthEffect.PlayEffect(birthPlace.transform.position);
        if (birthTime > 0)
        {
            yield return new WaitForSeconds(birthTime);
        }
        CreateEnemy(prefab, point);
    }

    /// <summary>The enemy appears at its point and leaps forward from there into the fight.</summary>
    protected IEnumerator InstantiateEnemyWithJump(GameObject prefab, Transform point, GameObject birthPlace)
    {
        BirthEffect.PlayEffect(birthPlace.transform.position);
        yield return new WaitForSeconds(birthTime);
        BaseEnemy enemy = CreateEnemy(prefab, point);
        enemy.navMeshAgent.Stop();
        iTween.MoveTo(enemy.gameObject, iTween.Hash("position", enemy.CorrectDestination(point.position + point.forward * jumpDistance),
                                                    "time", jumpTime, "easetype", iTween.EaseType.easeOutCubic));
    }

    private BaseEnemy CreateEnemy(GameObject prefab, Transform point)
    {
        GameObject enemyObject = Instantiate(prefab, point.position, point.rotation) as GameObject;
        enemyObject.transform.parent = DynamicObjectController.DynamicObject;
        BaseEnemy enemy = enemyObject.GetComponent<BaseEnemy>();
        enemy.SetLevel(GetEnemyLevel(enemy));
        spawnedEnemies.Add(enemyObject);
        if (onEnemySpawned != null)
        {
            onEnemySpawned(enemy);
        }
        return enemy;
    }

    /// <summary>Counts the deaths of this spawner's enemies; the last one ends its work.</summary>
    protected virtual void OnEnemyDeath(NotificationCenter.Notification notification)
    {
        if (!spawnedEnemies.Contains(notification.sender.gameObject))
        {
            return;
        }

        dead++;
        if (AreAllDead())
        {
            isWorking = false;
            DelegateNotificationCenter.DefaultCenter.RemoveObserver("OnEnemyDeath", OnEnemyDeath);
            if (onAllEnemiesDied != null)
            {
                onAllEnemiesDied();
            }
        }
    }
}
