using Epic.DataCommon.Types;
using UnityEngine;

/// <summary>
/// The weaponsmith's tutorial, the first time the player talks to him after the home tutorial with
/// the tutorial gem to spend. One area at a time (CraftTutorialGUI) it points through crafting the
/// equipped armour with the gem: the armour tab, the armour, the gem button, the gem, the upgrade
/// button; once crafted it is done and points at the close button.
/// </summary>
public class CraftTutorialScript : MonoBehaviour
{
    private enum Step
    {
        None,
        OpenCraft,
        ArmorTab,
        ChooseArmor,
        GemButton,
        ChooseGem,
        Upgrade,
        Close
    }

    public CraftTutorialGUI gui;
    public NPC weaponSmith;

    private Step step;

    public static CraftTutorialScript Instance { get; private set; }

    public static bool IsActive
    {
        get { return Instance != null && Instance.step != Step.None; }
    }

    public static bool CanStart
    {
        get
        {
            return Instance != null && !AccountState.Progress.CraftTutorial && HomeTutorialScript.TotallyCompleted
                && AccountState.CurrentHero.HeroInventory.GetAnyItemByBaseId((int)BaseItemType.GemTutorial) != null;
        }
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

    public void StartTutorial()
    {
        ScreenController.LoadScreen(NPC.ScreenNames.NPCScreen, weaponSmith);
        Show(Step.OpenCraft, CraftTutorialGUI.AreaType.NPCButton);
    }

    void Update()
    {
        // The last screen tells nothing when it closes.
        if (step == Step.Close && !ScreenController.ScreenShows)
        {
            gui.Hide();
            step = Step.None;
        }
    }

    public void OnCraftTabOpen(CraftSelectScreen.ItemType type)
    {
        if (step >= Step.OpenCraft && step <= Step.ChooseArmor)
        {
            Show(type == CraftSelectScreen.ItemType.Armor ? Step.ChooseArmor : Step.ArmorTab,
                type == CraftSelectScreen.ItemType.Armor ? CraftTutorialGUI.AreaType.CraftFirstItem : CraftTutorialGUI.AreaType.CraftArmorTab);
        }
    }

    public void OnGemScreenOpen()
    {
        Show(Step.ChooseGem, CraftTutorialGUI.AreaType.GemFirstItem);
    }

    /// <summary>
    /// The craft screen tells its gem when it opens (none yet: the gem button is next) and when the gem list
    /// hands one back (the upgrade button is next); once crafted, no more.
    /// </summary>
    public void OnCraftGemSelected(InvGameItem gem)
    {
        if (step >= Step.ChooseArmor && step < Step.Close)
        {
            Show(gem == null ? Step.GemButton : Step.Upgrade,
                gem == null ? CraftTutorialGUI.AreaType.CraftGemSelectButton : CraftTutorialGUI.AreaType.CraftUpgradeButton);
        }
    }

    public void OnCraftFail()
    {
        Show(Step.Upgrade, CraftTutorialGUI.AreaType.CraftUpgradeButton);
    }

    public void OnCraft()
    {
        AccountState.Progress.CraftTutorial = true;
        AccountState.Progress.SynchronizeWithServer();
        Show(Step.Close, CraftTutorialGUI.AreaType.CloseScreen);
    }

    private void Show(Step next, CraftTutorialGUI.AreaType area)
    {
        step = next;
        gui.ShowArea(area);
    }
}
