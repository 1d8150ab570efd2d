using Epic.DataCommon.Types;
using UnityEngine;

/// <summary>
/// The home town's tutorial, switched on when the player comes home before it is done. One area at
/// a time (HomeTutorialGUI) it points through buying a potion and a scroll in the shop, then
/// equipping the scroll in the inventory; then it shows the way to the teleport and is done. Each
/// part is saved once it is done, so a tutorial left half way goes on from that part.
/// </summary>
public class HomeTutorialScript : MonoBehaviour
{
    private enum Step
    {
        OpenShop,
        PotionsTab,
        BuyPotion,
        ScrollsTab,
        BuyScroll,
        CloseShop,
        OpenInventory,
        InventoryScrollsTab,
        EquipScroll,
        CloseInventory
    }

    public HomeTutorialGUI gui;
    public Transform teleport;

    private Step step;

    public static HomeTutorialScript Instance { get; private set; }

    public static bool IsActive
    {
        get { return Instance != null && Instance.gameObject.activeInHierarchy; }
    }

    public static bool TotallyCompleted
    {
        get { return AccountState.Progress.HomeTutorial; }
    }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void Start()
    {
        if (AccountState.Progress.HomeTutorialInventory)
        {
            Finish();
        }
        else
        {
            Show(AccountState.Progress.HomeTutorialPurchase ? Step.OpenInventory : Step.OpenShop, HomeTutorialGUI.AreaType.NPCButton);
        }
    }

    public void OnShopTabOpen(SlotType tab)
    {
        if (step <= Step.BuyPotion)
        {
            Show(tab == SlotType.Elixir ? Step.BuyPotion : Step.PotionsTab,
                tab == SlotType.Elixir ? HomeTutorialGUI.AreaType.ShopSecondItem : HomeTutorialGUI.AreaType.ShopPotionsTab);
        }
        else if (step <= Step.BuyScroll)
        {
            Show(tab == SlotType.Scroll ? Step.BuyScroll : Step.ScrollsTab,
                tab == SlotType.Scroll ? HomeTutorialGUI.AreaType.ShopThirdItem : HomeTutorialGUI.AreaType.ShopScrollsTab);
        }
    }

    public void OnBeforeBuyItem()
    {
        gui.Hide();
    }

    public void OnItemBought(int baseItemId)
    {
        if (step == Step.BuyPotion)
        {
            Show(Step.ScrollsTab, HomeTutorialGUI.AreaType.ShopScrollsTab);
        }
        else if (step == Step.BuyScroll)
        {
            Show(Step.CloseShop, HomeTutorialGUI.AreaType.CloseScreen);
        }
    }

    public void OnInventoryTabOpen(SlotType? tab)
    {
        if (step == Step.OpenInventory || step == Step.InventoryScrollsTab)
        {
            Show(tab == SlotType.Scroll ? Step.EquipScroll : Step.InventoryScrollsTab,
                tab == SlotType.Scroll ? HomeTutorialGUI.AreaType.InventoryFirstItem : HomeTutorialGUI.AreaType.InventoryScrollsTab);
        }
    }

    public void OnInventoryEquip(InvGameItem item)
    {
        if (step == Step.EquipScroll && item.baseItem.slot == SlotType.Scroll)
        {
            Show(Step.CloseInventory, HomeTutorialGUI.AreaType.CloseScreen);
        }
    }

    public void OnCloseScreen()
    {
        if (step == Step.CloseShop)
        {
            AccountState.Progress.HomeTutorialPurchase = true;
            AccountState.Progress.SynchronizeWithServer();
            Show(Step.OpenInventory, HomeTutorialGUI.AreaType.NPCButton);
        }
        else if (step == Step.CloseInventory)
        {
            AccountState.Progress.HomeTutorialInventory = true;
            Finish();
        }
    }

    private void Show(Step next, HomeTutorialGUI.AreaType area)
    {
        step = next;
        gui.ShowArea(area);
    }

    /// <summary>Leads the hero to the teleport, out to the first missions; the tutorial is then done.</summary>
    private void Finish()
    {
        gui.Hide();
        if (PathShower.Instance != null)
        {
            PathShower.Target = teleport;
            PathShower.ShowArrow();
        }
        AccountState.Progress.HomeTutorialTeleport = true;
        AccountState.Progress.HomeTutorial = true;
        AccountState.Progress.SynchronizeWithServer();
        gameObject.SetActive(false);
    }
}
