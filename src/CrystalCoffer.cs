/*
 * A breakable coffer that handles only its first action. It clears the saved crystal index so it
 * is not respawned, plays "break", throws a diamond toward the spawn point BonusCrystalController
 * assigned, and destroys itself five seconds later.
 */
using UnityEngine;

public class CrystalCoffer : NPC
{
	public GameObject diamondPrefab;

    [HideInInspector]
    public Vector3 diamondSpwanPosition;

    private bool crystalTaken = false;

    protected override void Awake()
    {
        base.Awake();
        haveSpecialAction = true;
    }

    public override void NpcAction()
    {
        base.NpcAction();
        if (crystalTaken) return;
        crystalTaken = true;
		AccountState.LocalSettings.BonusCrystalSpawnIndex = -1;
        GetComponentInChildren<Animation>().Play("break");
        LootGenerator.ThrowItem(diamondPrefab, transform.position, diamondSpwanPosition);
        collider.enabled = false;
        Destroy(gameObject, 5f);
    }
}
