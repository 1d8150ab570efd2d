/*
 * Holds the items and quest id of a free gift along with its display text, built either from a
 * push type and text id or from a title and description.
 */
using System.Collections.Generic;
using Epic.DataCommon.Types;

public class FreeGiftData
{
    public List<InvGameItem> gameItems;
	public long freeGiftQuestId;
	public PushNotificationType pushType;
	public int textId;

	public string description;
	private string title;

	/// <summary>
	/// old version for old data
	/// </summary>
	/// <param name="gItems"></param>
	/// <param name="giftQuestId"></param>
	/// <param name="pushType"></param>
	/// <param name="textId"></param>
	public FreeGiftData(List<InvGameItem> gItems, long giftQuestId, PushNotificationType pushType, int textId)
	{
        this.gameItems = gItems;
        this.freeGiftQuestId = giftQuestId;
        this.pushType = pushType;
        this.textId = textId;
	}

	/// <summary>
	/// A pipe after the first character splits description into title and body and overrides the
	/// title argument. For example, "Hi|Enjoy" gives title Hi and description Enjoy. With a leading
	/// pipe or no pipe, both arguments are kept as given.
	/// </summary>
	public FreeGiftData(List<InvGameItem> gItems, long giftQuestId, string title, string description)
	{
		this.gameItems = gItems;
		this.freeGiftQuestId = giftQuestId;
        this.pushType = PushNotificationType.FreeGift;

		var index = description.IndexOf('|');
		if (index > 0)
		{
			this.title = description.Substring(0, index);
			this.description = description.Substring(index + 1);
		}
		else
		{
			this.title = title;
			this.description = description;
		}
	}

	public string Title
	{
		get
		{
			// Title is null whenever description is null, as with the push-type constructor.
			// Otherwise a missing title falls back to a localized default.
			if (description == null) return null;
			return title ?? Language.Get( "Screens:Gift.Free");
		}
	}
}
