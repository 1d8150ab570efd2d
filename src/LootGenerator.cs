/*
 * Base for loot droppers. Prefabs are loaded once from Resources into static fields, and Awake
 * arranges them into lootPrefab, whose indices subclasses use directly: coins, hp crystal, mp
 * crystal, bag, diamond, coins again, silver bag. The main ThrowItem tries up to four random
 * landing points 0.5 to 1.5 units away along clear NavMesh lines, or else drops in place. It then
 * moves the item with iTween, and adds items without a CrystalController to all.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class LootGenerator : MonoBehaviour
{
    public static GameObject bagPrefab;
    public static GameObject hpCrystalPrefab;
    public static GameObject mpCrystalPrefab;
    public static GameObject coinsPrefab;
    public static GameObject crystalPrefab;
    public static GameObject silverBagPrefab;
    /// <summary>
    /// Filled only by the random-position ThrowItem, and only with items lacking CrystalController.
    /// The explicit-end overload adds nothing.
    /// </summary>
    public static List<GameObject> all = new List<GameObject>();

    private static float coins_min_distance = 0.5f;
    private static float coins_max_distance = 1.5f;


    public int baseGold = 1;
    public int baseCrystal = 1;

    protected GameObject[] lootPrefab;

    public abstract void GenerateLoot();

    protected virtual void Awake()
    {
        LoadPrefabs();
        lootPrefab = new GameObject[] { coinsPrefab, hpCrystalPrefab, mpCrystalPrefab, bagPrefab, crystalPrefab, coinsPrefab, silverBagPrefab };
    }

    public static void LoadPrefabs()
    {
        // bagPrefab serves as the loaded marker for all six prefabs.
        if (bagPrefab == null)
        {
            bagPrefab = (GameObject)Resources.Load("LootBag");
            hpCrystalPrefab = (GameObject)Resources.Load("hpCrystal");
            mpCrystalPrefab = (GameObject)Resources.Load("mpCrystal");
            coinsPrefab = (GameObject)Resources.Load("coinsGO");
            crystalPrefab = (GameObject)Resources.Load("Diamond");
			silverBagPrefab = (GameObject)Resources.Load("LootBagSilver");
        }
    }

    public static void BaseLootGeneration(Vector3 startPosition)
    {
        LoadPrefabs();
        // A value from 0 to 99: 0–24 coins (25%), 25–34 hp crystal (10%), 35–44 mp crystal (10%),
        // 45–99 nothing. The coin amount is left at the prefab's value.
        int randomLoot = UnityEngine.Random.Range(0, 100);
        if (randomLoot < 25)
        {
            CoinsController coinsController = ThrowItem(coinsPrefab, startPosition).GetComponent<CoinsController>();
        }
        else if (randomLoot < 35)
        {
            ThrowItem(hpCrystalPrefab, startPosition);
        }
        else if (randomLoot < 45)
        {
            ThrowItem(mpCrystalPrefab, startPosition);
        }
    }

    public static GameObject ThrowItem(GameObject prefab, Vector3 startPosition)
    {
        bool success = false;
        GameObject result = null;
        for (int i = 0; i < 4; i++)
        {
            float angle = UnityEngine.Random.Range(0f, 360f) * Mathf.Deg2Rad;
            float currentDistance = Mathf.Lerp(coins_min_distance, coins_max_distance, UnityEngine.Random.value);
            Vector3 direction = currentDistance * new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
            Vector3 endPosition = startPosition + direction;

            NavMeshHit nmh;
            // NavMesh.Raycast returns true when something blocks the line, so a drop happens only
            // on a clear line. This needs Hero.Unit and its agent to exist.
            if (!NavMesh.Raycast(startPosition, endPosition, out nmh, Hero.Unit.navMeshAgent.walkableMask))
            {
                result = DoThrowItem(prefab, startPosition, endPosition, currentDistance);
                success = true;
                break;
            }
        }

        if (!success)
        {
            // After four blocked tries, the item lands where it started.
            result = DoThrowItem(prefab, startPosition, startPosition, 0);
        }

        if (result.GetComponent<CrystalController>() == null)
        {
            all.Add(result);
        }

        return result;
    }

    /// <summary>
    /// Uses the given end point without a NavMesh check or tracking in all.
    /// </summary>
    public static GameObject ThrowItem(GameObject prefab, Vector3 startPosition, Vector3 endPosition)
    {
        return DoThrowItem(prefab, startPosition, endPosition, Mathf.Abs(Vector3.Distance(endPosition, startPosition)));
    }

    private static GameObject DoThrowItem(GameObject prefab, Vector3 startPosition, Vector3 endPosition, float distance)
    {
        GameObject go = (GameObject)GameObject.Instantiate(prefab, startPosition, Quaternion.identity);

        float time = go.GetComponent<BaseLootItem>().throwTime;
        // A throwTime of 0 means the child Animation clip's length is used, so such prefabs need
        // that Animation.
        if (time == 0)
        {
            time = go.GetComponentInChildren<Animation>().clip.length;
        }

        const float height = 0.0f;

        // With height 0, the midpoint stays at the start height, halfway in x and z.
        Vector3 middlePosition = new Vector3((startPosition.x + endPosition.x)/2, startPosition.y + height, (startPosition.z + endPosition.z)/2);
    	
        Vector3[] pathVectors = new Vector3[]{ startPosition, middlePosition, endPosition };


        iTween.MoveTo(go, iTween.Hash("path", pathVectors, "movetopath", false, "time", time, "easetype", iTween.EaseType.linear));

        return go;
    }
}
