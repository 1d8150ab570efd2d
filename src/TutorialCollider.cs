/*
 * Shows a raid tutorial once, when the player's hero enters this trigger. OnTriggerEnter fills the
 * tutorial, text keys, image and minimum level from managerType. NeedShowRaidTutorial checks pass
 * state and hero level, and for two kinds also an equipped scroll. ShowRaidTutorial then displays
 * the tutorial, marks it passed and synchronizes progress.
 */
using UnityEngine;
using System.Collections.Generic;
using Epic.DataCommon.Types;

public class TutorialCollider : MonoBehaviour
{
	private ScrollTutorials tutorial;
	/// <summary>
	/// -1 means no scroll item is required. Dragon and DarkKnight set the item ID that must be
	/// equipped in a scroll slot.
	/// </summary>
	private int scrollId = -1;
	private string raidTutorialTitle;
	private string raidTutorialText;
	private string raidTutorialImage;
	private int minLevel;

	public enum ManagerType
	{
		Castle,
		Dragon,
		DarkKnight
	}

	public ManagerType managerType;
	/// <summary>
	/// Set after the hero's first entry whether or not the tutorial was shown, so later entries do
	/// nothing.
	/// </summary>
	private bool triggered;

	void OnTriggerEnter(Collider other)
	{
		// Only the player's hero counts; any other collider is ignored.
		if(other.gameObject != Hero.Unit.gameObject)
			return;
		if(!triggered)
		{
			switch(managerType) 
			{
				case ManagerType.Castle:
					tutorial = ScrollTutorials.Castle;
					raidTutorialTitle = "CastleRaid.Title";
					raidTutorialText = "CastleRaid.Text";
					raidTutorialImage = "tutorial_skyrock_raid";
					minLevel = 1;
					break;
				case ManagerType.Dragon:
					tutorial = ScrollTutorials.DragonRaid;
					raidTutorialTitle = "DragonRaid.Title";
					raidTutorialText = "DragonRaid.Text";
					raidTutorialImage = "tutorial_dragon_raid";
					scrollId = 33;
					minLevel = 20;
					break;
				case ManagerType.DarkKnight:
					tutorial = ScrollTutorials.DarkKnightsRaid;
					raidTutorialTitle = "DarkKnightsRaid.Title";
					raidTutorialText = "DarkKnightsRaid.Text";
					raidTutorialImage = "tutorial_nazgul_raid";
					scrollId = 34;
					minLevel = 3;
					break;
			}

			if(NeedShowRaidTutorial())
				ShowRaidTutorial();
			triggered = true;
		}
	}

	public bool NeedShowRaidTutorial()
	{
		// Castle leaves scrollId at -1, so only pass state and level are checked.
		if(scrollId == -1)
		{
			return !TutorialScroll.IsTutorialPassed(tutorial) && Hero.Unit.level >= minLevel;
		}
		else
		{
			List<InvGameItem> items = AccountState.CurrentHero.HeroInventory.GetEquipedItems(SlotType.Scroll);
			foreach(InvGameItem item in items)
			{
				// The same pass and level test runs only once a matching scroll is found; with no
				// match the result is false.
				if(item.baseItemID == scrollId)
					return !TutorialScroll.IsTutorialPassed(tutorial) && Hero.Unit.level >= minLevel;
			}
			return false;
		}
	}

	public void ShowRaidTutorial()
	{
		// The fields used here are filled in OnTriggerEnter, so a call made earlier would pass
		// null keys.
		UIManager.ShowTutorial("Tutorial:" + raidTutorialTitle, "Tutorial:" + raidTutorialText, raidTutorialImage, null);
		// The tutorial is marked passed before progress is synchronized.
		TutorialScroll.MarkTutorialPassed(tutorial);
		AccountState.Progress.SynchronizeWithServer();
	}
}
