/*
 * Display data for one pack, either a promotion or a free gift, as built by PromotionManager. When
 * no title or description was given, the getters fall back to localized texts under "Screens",
 * e.g. text id 7 gives "Gift.7.Title".
 */
using System.Collections.Generic;
using Epic.DataCommon.Types;

public class UIPack
{
    private string title;
    private string description;
    private int textId;

    public bool isNew = false;
    public bool isGift = false;
    public List<InvGameItem> gameItems = new List<InvGameItem>();
    public float price;
    public int endTime;

    /// <summary>
    /// Promotion type number for offers, quest id for gifts.
    /// </summary>
    public long id;

    public UIPack(long id, List<InvGameItem> itemsId, bool isNew, bool isGift, float price, int endTime, int textId,  string title = null, string description = null)
    {
        this.id   = id;
        this.title = title;
        this.description = description;
        this.gameItems = itemsId;
        this.isNew = isNew;
        this.isGift = isGift;
        this.price = price;
        this.endTime = endTime;
        this.textId = textId;
    }

    public string Title
    {
        get { return this.title ?? Language.Get("Gift." + this.textId + ".Title", "Screens"); }
    }

    public string Description
    {
        get { return this.description ?? Language.Get("Gift." + this.textId + ".Description", "Screens"); }
    }
}
