/*
 * A bottle loot item that logs and then uses the base pickup; unless it is picked up first, it is
 * destroyed timeToDestroy seconds (20 by default) after Start.
 */
using UnityEngine;

public class BottleController : BaseLootItem
{
    public Lootable type;
    public float timeToDestroy = 20f;
    

    public override void PickUpLoot()
    {
        Log.w("Picked up bottle.");
        base.PickUpLoot();
    }

    public override void Start()
    {
        base.Start();
        anim.Play();
        Destroy(gameObject, timeToDestroy);
    }
}
