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
        private static int scenes;

        /// <summary>The requests that reach the server.</summary>
        protected readonly ServerDouble recording;

        protected HomeTest()
        {
            recording = new ServerDouble(server);
            LogInAsGuest();
            ChooseName("Hero");
            string name = "ScreensHome" + (++scenes);
            EngineHost.AddScene(name, () =>
            {
                Scenes.Alerts(new GameObject("Loader"));
                Scenes.GameUI();
                GameObject camera = new GameObject("Main Camera");
                camera.tag = "MainCamera";
                camera.AddComponent<Camera>();
            });
            EngineHost.Start(name);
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

        /// <summary>A button's click (or the message that its button sends), then a second of frames.</summary>
        protected static void Click(Component button, string message = "OnClick")
        {
            button.SendMessage(message);
            EngineHost.RunFor(1);
        }

        /// <summary>The text alert's button with that caption.</summary>
        protected static DelegateButton AlertButton(string caption)
        {
            foreach (DelegateButton button in ScreensWorld.Find<AlertView>().GetComponentsInChildren<DelegateButton>())
            {
                if (button.GetComponentInChildren<UILabel>().text == Language.Get(caption))
                {
                    return button;
                }
            }
            return null;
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

        protected bool Sent(CustomOperationCode operation)
        {
            return recording.requests.Exists(request => request.OperationCode == (byte)operation);
        }

        /// <summary>
        /// A quest that the server holds for the player, as it came with the user info: on the server's
        /// account and among the client's quests.
        /// </summary>
        protected T Quest<T>(long id, QuestType type, params object[] data) where T : Epic.Data.Common.QuestModel.BaseQuest, new()
        {
            Dictionary<byte, object> record = new Dictionary<byte, object>();
            record[(byte)PX.QuestID] = id;
            record[(byte)PX.Type] = (byte)type;
            record[(byte)PX.QuestList] = 0;
            record[(byte)PX.Text] = 0;
            record[(byte)PX.QuestRewardLevel] = 0;
            record[(byte)PX.Data] = ByteParser.ToByteArray((List<DataType>)typeof(T).GetMethod("GetDataDescription",
                BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new T(), null), data);
            record[(byte)PX.NPCType] = (byte)0;
            var accounts = (Dictionary<long, GameServer.Account>)typeof(GameServer.Server).GetField("accounts",
                BindingFlags.Instance | BindingFlags.NonPublic).GetValue(server);
            accounts[AccountState.Id].Quests.Add(record);
            T quest = (T)Epic.Data.Common.QuestModel.BaseQuest.Create(QuestResponseData.Deserialize(record));
            AccountState.serverQuests.Add(quest);
            return quest;
        }

        protected static List<InvGameItem> Owned(int id16)
        {
            return AccountState.CurrentHero.HeroInventory.Items.FindAll(item => item.baseItemID == id16);
        }
    }
}
