/*
 * Screen listing promotion and gift packs. Start fills the grid from PromotionManager.GetAllPacks,
 * links the detail block back to this screen, clears the flag that asked for the screen, and opens
 * the detail view for packForStart once if set. ShowDetailScreen and ShowActionsScreen switch
 * between the list and the detail view.
 */
using UnityEngine;

public class UIActivePromotions : MonoBehaviour
{
    public UILabel headerLabel;
    public UIDraggablePanel promoDragablePanel;
    public UIGrid promoGrid;
    public GameObject promoItemPrefab;
    public GameObject giftItemPrefab;
    public GameObject actionsBlock;
    public GameObject detailBlock;

    private PremiumPackage detailPackageBlock;

    /// <summary>
    /// Set by PromotionManager when a new one-time offer is added; consumed and cleared by Start.
    /// </summary>
    public static UIPack packForStart = null;

    private void Start()
    {
        UpdateActivePromotion();
        this.detailPackageBlock = this.detailBlock.GetComponent<PremiumPackage>();
        this.detailPackageBlock.uiActivePromotions = this;
        AccountState.NeedShowActivePromotions = false;
        if(packForStart != null)
        {
            ShowDetailScreen(packForStart);
            packForStart = null;
        }
    }

    private void UpdateActivePromotion()
    {
        AnimationHelper.ClearChildren(promoGrid.gameObject.transform);
        int pos = 0;

        foreach (UIPack pack in PromotionManager.GetAllPacks())
        {
            GameObject promoGameObj = NGUITools.AddChild(this.promoGrid.gameObject, this.promoItemPrefab);
            // A zero-padded index prefix such as "000." keeps the list order visible in object
            // names.
            promoGameObj.name = string.Format("{0:D3}.{1}", pos++, promoGameObj.name);
            ActionItem uiItem = promoGameObj.GetComponentInChildren<ActionItem>();
            uiItem.SetItem(pack);
            uiItem.uiActivePromotions = this;
        }

        promoDragablePanel.ResetPosition();
        promoGrid.Reposition();
           
    }

    public void ShowDetailScreen(UIPack pack)
    {
        // Pack id 39 opens the starter pack popup with its back button shown instead of the inline
        // detail block.
        if((byte)pack.id == 39)
        {
            GameObject obj = PopUpController.OpenPopUp(Popups.StarterPack, false, "GUI");
            StarterPackPopup starterPackPopup = obj.GetComponent<StarterPackPopup >();
            starterPackPopup.ButtonBack.SetActive(true);
            actionsBlock.SetActive(false);
        }
        else
        {
            this.detailBlock.SetActive(true);
            actionsBlock.SetActive(false);
            // Opening the detail marks the matching active promotion as viewed, so it no longer
            // shows as new.
            PromotionManager.ChangeActivePromotionStatus(pack.id, PromotionStatus.Viewed);
            this.detailPackageBlock.SetPackage(pack);
        }
    }

    public void ShowActionsScreen()
    {
        // Returns to the list only if something is left to show; otherwise closes.
        if (PromotionManager.IsPromotionAvailable() || PromotionManager.IsFreeGiftAvailable())
        {
            this.actionsBlock.SetActive(true);
            this.detailBlock.SetActive(false);
            this.headerLabel.text = Language.Get("Screens:Promotions.Actions.Title");
            UpdateActivePromotion();
        }
        else
        {
            OnClose();
        }
    }

    public void OnClose()
    {
        PopUpController.ClosePopUp();
    }
}
