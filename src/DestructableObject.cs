using UnityEngine;

/// <summary>
/// A barrel, crate or chest that a hero breaks open: it drops its loot, stops blocking the way and is
/// gone a little later.
/// </summary>
public class DestructableObject : MonoBehaviour
{
    public float destroyDelay = 3f;

    public NavMeshObstacle navMeshObstacle { get; private set; }

    void Awake()
    {
        navMeshObstacle = GetComponent<NavMeshObstacle>();
    }

    public virtual void CrashObject()
    {
        LootGenerator loot = GetComponent<LootGenerator>();
        if (loot != null)
        {
            loot.GenerateLoot();
        }
        if (collider != null)
        {
            collider.enabled = false;
        }
        if (navMeshObstacle != null)
        {
            navMeshObstacle.enabled = false;
        }
        Destroy(gameObject, destroyDelay);
    }
}
