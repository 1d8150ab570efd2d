using UnityEngine;

/**
 * Spawner control script. 
 * Spawns all enemies of the spawner when the hero enters the trigger.
 */
public class StartSpawn : MonoBehaviour {

    public EnemySpawner spawner;
    public bool once = true;
    bool triggered;

    void Awake()
    {
        // Falls back to a spawner among the children when none is assigned in the inspector.
        if (spawner == null)
            spawner = GetComponentInChildren<EnemySpawner>();
    }


    protected void OnTriggerEnter(Collider other)
    {
        // A non-hero collider never fires it. With once set to false, every hero entry spawns
        // again.
        if (triggered && once || other.gameObject.GetComponent<Hero>() == null) return;
        // Set even when no spawner exists, so a one-shot trigger only logs the error once.
        triggered = true;
        if (spawner != null)
        {
            spawner.SpawnAllEnemies();
        }
        else
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Start spawn utility helper: Spawner was not found.");
        }
    }
}
