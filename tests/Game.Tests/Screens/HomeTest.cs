using System.Collections.Generic;
using System.Reflection;
using Obravel.ClientServerAPI.Utils.Parser;
using Epic.DataCommon.Types;
using Game.Tests.Network;
using UnityEngine;
using Xunit;

namespace Game.Tests.Screens
{
    /// <summary>
    /// A test of a player signed in (a guest with a party name, against the game-server stand-in) in a scene
    /// that holds the game's UI as the example builds it: the alerts, the UI root with the HUD, the screen
    /// stack and the popups, and the item database.
    /// </summary>
    public abstract class HomeTest : MainMenuTest
    {
        protected HomeTest()
        {
            LogInAsGuest();
            ChooseName("Hero");
            Load(() =>
            {
                Scenes.Alerts(new GameObject("Loader"));
                Scenes.GameUI();
                GameObject camera = new GameObject("Main Camera");
                camera.tag = "MainCamera";
                camera.AddComponent<Camera>();
            });
            // The leader and his party, as a game scene makes them (BaseGameManager.Init).
            global::Hero.SetHero(Unit(AccountState.CurrentHero), AccountState.CurrentHero);
            for (int i = 0; i < AccountState.CurrentHero.Party.Count; i++)
            {
                global::Hero.AddPartyMember(Unit(AccountState.CurrentHero.Party[i]), AccountState.CurrentHero.Party[i], i);
            }
            EngineHost.RunFrame();
        }

        private static BaseUnit Unit(HeroView hero)
        {
            return ((GameObject)Object.Instantiate(BaseGameManager.LoadPrefab(hero.Type))).GetComponent<BaseUnit>();
        }

        /// <summary>An item bought as a shop buys it (Inventory.BuyItem), its alert closed.</summary>
        protected static InvGameItem Buy(int id16)
        {
            List<InvGameItem> bought = null;
            AccountState.CurrentHero.HeroInventory.BuyItem(InvDatabase.Instance.GetItem(id16), (response, items) => bought = items);
            EngineHost.RunFor(1);
            AlertManager.HideAlert();
            return bought[0];
        }

        /// <summary>A quest that the server holds for the player, which the client has as it came with the user info.</summary>
        protected T Quest<T>(long id, QuestType type, params object[] data) where T : Epic.Data.Common.QuestModel.BaseQuest, new()
        {
            T quest = (T)Epic.Data.Common.QuestModel.BaseQuest.Create(QuestResponseData.Deserialize(ServerQuest<T>(id, type, 0, 0, data)));
            AccountState.serverQuests.Add(quest);
            return quest;
        }

        /// <summary>The player's funds, as the server keeps them and as the client has them.</summary>
        protected void SetFunds(int gold, int crystals, int teeth)
        {
            GameServer.Account account = Accounts[AccountState.Id];
            account.Gold = gold;
            account.Crystal = crystals;
            account.Teeth = teeth;
            AccountState.Funds = new Funds(gold, crystals, teeth);
        }

        /// <summary>The leader's level, as the server keeps it and as the client has it.</summary>
        protected void SetLeaderLevel(int level)
        {
            Accounts[AccountState.Id].Leader.Exp = AccountState.CurrentHero.Exp = Epic.DataCommon.Helpers.ExpHelper.GetExp(level);
        }

        protected static List<InvGameItem> Owned(int id16)
        {
            return AccountState.CurrentHero.HeroInventory.Items.FindAll(item => item.baseItemID == id16);
        }
    }
}
