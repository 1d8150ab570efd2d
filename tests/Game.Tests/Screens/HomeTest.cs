using System.Collections.Generic;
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
            });
            EngineHost.Start(name);
            // The leader, as a game scene makes him (BaseGameManager.Init).
            GameObject leader = (GameObject)Object.Instantiate(BaseGameManager.LoadPrefab(AccountState.CurrentHero.Type));
            global::Hero.SetHero(leader.GetComponent<BaseUnit>(), AccountState.CurrentHero);
            EngineHost.RunFrame();
        }

        /// <summary>A button's click, then a second of frames.</summary>
        protected static void Click(Component button)
        {
            button.SendMessage("OnClick");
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

        protected static List<InvGameItem> Owned(int id16)
        {
            return AccountState.CurrentHero.HeroInventory.Items.FindAll(item => item.baseItemID == id16);
        }
    }
}
