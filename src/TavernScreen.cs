/*
 * Shows tavern hero dolls with name, level and cost blocks. Open places the current hero in the
 * center. Each appearance clears and rebuilds dolls for the current hero's first two party
 * members, on the right and left. GetHeroes is the static entry point PartyScreen uses to request
 * hero lists.
 */
using UnityEngine;
using System;
using ExitGames.Client.Photon;
using Epic.DataCommon.Types;
using Epic.DataCommon.Helpers;

public class TavernScreen : UIScreen
{
    [Serializable]
    public class StatsBlock
    {
        public UILabel name;
        public UILabel level;
        public UILabel cost;
    }

    public Camera tavernCam;

    public GameObject root3d;

    public StatsBlock leftBlock;
    public StatsBlock rightBlock;
    public StatsBlock centerBlock;

    public BaseUnit leftUnit;
    public BaseUnit rightUnit;

    static Vector3 centerPosition = new Vector3(0.0f, -0.2f, 2.5f);

    public override void ScreenWillAppear()
    {
        base.ScreenWillAppear();
        OpenTavern();
    }

    /// <summary>
    /// Open own unit info
    /// </summary>
    public override void Open(object[] param)
    {
        base.Open(param);
        SetupHero(AccountState.CurrentHero, centerPosition, centerBlock);
    }

	public void OpenTavern()
	{
		// Destroys the dolls from the previous appearance so they do not pile up.
		ClearTavern ();

        // Party[0] goes on the right and Party[1] on the left, so the party needs at least two
        // entries.
        rightUnit = SetupHero(AccountState.CurrentHero.Party[0], new Vector3(1.0f, -0.2f, 2.5f), rightBlock);
        leftUnit = SetupHero(AccountState.CurrentHero.Party[1], new Vector3(-1.0f, -0.2f, 2.5f), leftBlock);
	}

	void ClearTavern()
	{
        if (leftUnit)
        {
            Destroy(leftUnit.gameObject);
        }

        if (rightUnit)
        {
            Destroy(rightUnit.gameObject);
        }
	}

    private BaseUnit SetupHero(HeroView hero, Vector3 position, StatsBlock block)
    {
        BaseUnit unit = Inventory.CreateDoll(hero, root3d.transform, tavernCam, position);

        FillInfoBlock(hero, block);

        return unit;
    }

    void FillInfoBlock(HeroView hero, StatsBlock block)
    {
        block.name.text = hero.AccountName;
        int level;
        level = ExpHelper.Calc(hero.Exp).level;
        block.level.text = Language.Get("Tavern.Level", "Screens") + " " + level;
        if (block.cost != null)
        {
            // Blocks without a cost label skip this. The account's own heroes are free and others
            // cost level times 100, so level 7 shows 700.
            string costStr = (hero.AccountId == AccountState.Id ? Language.Get("Tavern.Free", "Screens") : (level * 100).ToString());
            block.cost.text = Language.Get("Tavern.Cost", "Screens") + costStr;
        }
    }

    public static void GetHeroes(OperationHandler handler)
    {
        // The handler is set before the request so the response reaches it.
        CustomNetwork.onHeroesForPartyHandler = handler;
        CustomNetwork.RequestHeroesForParty();
    }
}
