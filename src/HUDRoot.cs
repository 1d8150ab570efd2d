/*
 * Shows edge-of-screen arrows in three colours, green for party units, yellow for loot and red for
 * enemies, taken from three pools of inactive sprite objects under arrowsPanel. Awake publishes
 * the single instance and fills each pool. ShowArrow hands out the next object of a pool, grows
 * the pool when needed and places the sprite on the chosen edge. HideAllArrows deactivates the
 * objects in use and resets the counters, so the same objects are handed out again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HUDRoot : MonoBehaviour 
{
    public enum Side
    {
        Left,
        Right,
        Top,
        Bottom
    }

    const int START_POOL_SIZE = 20;

    /// <summary>
    /// Only one HUDRoot may exist; a second one destroys its own game object in Awake and leaves
    /// this reference unchanged.
    /// </summary>
    public static HUDRoot instance;

    public GameObject arrowPrefab;
    public UIPanel arrowsPanel;

    private List<GameObject> partyArrowsList = new List<GameObject>();
    private List<GameObject> lootArrowsList = new List<GameObject>();
    private List<GameObject> enemyArrowsList = new List<GameObject>();

    /// <summary>
    /// Number of arrows in use per pool; each is also the index of the next free object, because
    /// objects are handed out in list order.
    /// </summary>
    private int partyArrowsShown = 0;
    private int lootArrowsShown = 0;
    private int enemyArrowsShown = 0;

    void Awake()
    {
        if (instance != null) 
        {
            Log.e("Two HUDRoot on scene.");
            Destroy(this.gameObject);
            return;
        }

        instance = this;

        ResizePool(partyArrowsList, partyArrowsShown);
        ResizePool(lootArrowsList, lootArrowsShown);
        ResizePool(enemyArrowsList, enemyArrowsShown);
    }

    /// <summary>
    /// Adds objects only when the pool has none beyond index current, then creates enough to reach
    /// max(20, current + 10) entries: an empty pool gets 20, and a pool of 20 with all 20 in use
    /// grows to 30.
    /// </summary>
    public void ResizePool(List<GameObject> list, int current)
    {
        if (list.Count > current) {
            return;
        }

        for (int i = current; i < Mathf.Max(START_POOL_SIZE, current + 10); i++)
        {
            var icon = NGUITools.AddChild(arrowsPanel.gameObject, arrowPrefab);
            icon.SetActive(false);
            list.Add(icon);
        }
    }

    /// <summary>
    /// Only the first N objects of each pool can be active, N being its shown counter, so only
    /// those are deactivated.
    /// </summary>
    public void HideAllArrows()
    {
        for (int i = 0; i < partyArrowsShown; i++)
        {
            var icon = partyArrowsList[i];
            icon.SetActive(false);
        }
        partyArrowsShown = 0;

        for (int i = 0; i < lootArrowsShown; i++)
        {
            var icon = lootArrowsList[i];
            icon.SetActive(false);
        }
        lootArrowsShown = 0;

        for (int i = 0; i < enemyArrowsShown; i++)
        {
            var icon = enemyArrowsList[i];
            icon.SetActive(false);
        }
        enemyArrowsShown = 0;
    }

    /// <summary>
    /// Party and enemy arrows are unavailable in the scene named Tutorial, and loot arrows need the
    /// hero to exist and be out of combat; ShowArrow does not check these itself.
    /// </summary>
    public bool isAvailablePartyArrow
    {
        get
        {
            return !Application.loadedLevelName.Equals("Tutorial");
        }
    }

    public bool isAvailableLootArrow
    {
        get
        {
            return Hero.instance != null && Hero.instance.isOutOfCombat;
        }
    }

    public bool isAvailableEnemyArrow
    {
        get
        {
            return !Application.loadedLevelName.Equals("Tutorial");
        }
    }

    //0 - left, 1 - right, 2 - top, 3 - bottom
    public void ShowArrow(Side side, float position, bool isPartyUnit, bool isLootArrow)
    {
        GameObject itemGo;
        String colorPrefix;

        // The party flag wins over the loot flag, and with neither flag set the enemy pool is
        // used. Each pool is resized right after an object is taken, so the next call finds one at
        // its index.
        if (isPartyUnit)
        {
            itemGo = partyArrowsList[partyArrowsShown];
            partyArrowsShown++;
            ResizePool(partyArrowsList, partyArrowsShown);
            colorPrefix = "green_";
        }
        else if (isLootArrow)
        {
            itemGo = lootArrowsList[lootArrowsShown];
            lootArrowsShown++;
            ResizePool(lootArrowsList, lootArrowsShown);
            colorPrefix = "yellow_";
        }
        else 
        {
            itemGo = enemyArrowsList[enemyArrowsShown];
            enemyArrowsShown++;
            ResizePool(enemyArrowsList, enemyArrowsShown);
            colorPrefix = "red_";
        }

        itemGo.SetActive(true);

        float width = UIManager.Instance.UIScreenSize.x;
        float height = UIManager.Instance.UIScreenSize.y;

        switch (side)
        {
            case Side.Left:
                itemGo.GetComponent<UISprite>().spriteName = colorPrefix + "ar_left";
                itemGo.GetComponent<UISprite>().pivot = UIWidget.Pivot.Left;
                // The origin is the screen centre, so ±width/2 lies on an edge and position scales
                // the height: with a UI height of 640 and a position of 0.25, the arrow sits at y
                // = 160.
                itemGo.transform.localPosition = new Vector3(-width/2, height * position,0);
                break;
            case Side.Right:
                itemGo.GetComponent<UISprite>().spriteName = colorPrefix + "ar_right";
                itemGo.GetComponent<UISprite>().pivot = UIWidget.Pivot.Right;
                itemGo.transform.localPosition = new Vector3(width/2, height * position,0);
                break;
            case Side.Top:
                itemGo.GetComponent<UISprite>().spriteName = colorPrefix + "ar_top";
                itemGo.GetComponent<UISprite>().pivot = UIWidget.Pivot.Top;
                itemGo.transform.localPosition = new Vector3(width * position, height/2, 0);
                break;
            case Side.Bottom:
                itemGo.GetComponent<UISprite>().spriteName = colorPrefix + "ar_bottom";
                itemGo.GetComponent<UISprite>().pivot = UIWidget.Pivot.Bottom;
                itemGo.transform.localPosition = new Vector3(width * position, -height/2,0);
                break;
        }

        // Resizes the sprite to its atlas size after the sprite name has changed.
        itemGo.GetComponent<UISprite>().MakePixelPerfect();
    }
}
