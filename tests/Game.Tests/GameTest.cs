using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// Every test base's base: a test starts from what a new launch of the program finds. The scene is empty,
    /// with nothing kept from the test before; the device keeps no PlayerPrefs; the game's statics that outlive
    /// a scene stand as a launch has them. The scene and prefab tables are the example's, for all the tests;
    /// the game's log folder starts the run empty. And the ways a test finds and taps what the game shows.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        static GameTest()
        {
            Logger.DeleteAfter(0);
            Scenes.Register();
            EngineHost.AddScene("Empty", () => { });
        }

        protected GameTest()
        {
            // What the last test left open is closed in its scene; then the scene goes, the connection, and
            // what was kept across scenes.
            AlertManager.HideAlert();
            PopUpController.ClosePopUp(true);
            EngineHost.Start("Empty");
            PhotonNetwork.Disconnect();
            EngineHost.RunFrames(2);
            foreach (Transform kept in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
            {
                if (kept.parent == null)
                {
                    UnityEngine.Object.DestroyImmediate(kept.gameObject);
                }
            }
            Set(typeof(KeepLoadedObject), "instances", null);
            EngineHost.hasQuit = false;
            Keys.DeleteAll();
            Set(typeof(DelegateNotificationCenter), "defaultCenter", null);
            // The time and the escape key as the main menu starts them.
            TimeScaleManager.Pause(false);
            TimeScaleManager.SetScale(1f);
            TimeScaleManager.Mode = TimeScaleManager.TimeMode.Normal;
            InputManager.PopupAllowEscape = true;

            // No one signed in, no room, no mission played this launch.
            PhotonNetwork.AuthValues = null;
            CustomNetwork.requestId = 0;
            CustomNetwork.onUserInfoHandler = null;
            AccountState.OnLogout();
            AccountState.Server = ServerSettings.ServerAddressOption.Global;
            AccountState.isNetwork = false;
            AccountState.newLevelFinish = false;
            AccountState.singlePlayerFinished = false;
            AccountState.serverQuests.Clear();
            CredentialsManager.Initialize();
            CredentialsManager.Instance.ResetState();
            Epic.DataCommon.Storage.persistence = new StoragePersistence();
            Set(typeof(Connection), "instance", null);
            Set(typeof(Connection), "isUserInfoReceived", false);
            Set(typeof(ChooseHeroMenu), "initialConnectTried", false);
            ChooseHeroMenu.userAuthStateType = Epic.DataCommon.Types.UserAuthStateType.Normal;
            Set(typeof(FriendsManager), "lastSyncTime", 0);
            PromotionManager.oneTimePromoBought.Clear();
            IAP.testPurchasesSucceed = false;
            ResourcesShopLoader.SetProductList(new List<IAPProduct>());

            // No unit, party or loot left from a fight; no quest followed, no profile or message seen.
            BaseUnit.all.Clear();
            BaseUnit.IsBuffUsed = false;
            BaseEnemy.allKilled.Clear();
            Pilon.allPilons.Clear();
            LootGenerator.all.Clear();
            Hero.party.Clear();
            QuestRouter.RoutedQuest = null;
            ((IDictionary)typeof(UIProfile).GetField("cachedHerosData", Hidden).GetValue(null)).Clear();
            ((IDictionary)typeof(MessageService).GetField("contacts", Hidden).GetValue(MessageService.Instance)).Clear();
        }

        private static int scenes;

        /// <summary>Loads a new scene (the last one's objects go) built by the action, awake on return.</summary>
        protected static void Load(Action build)
        {
            string name = "TestScene" + (++scenes);
            EngineHost.AddScene(name, build);
            EngineHost.Start(name);
        }

        private static void Set(Type type, string field, object value)
        {
            type.GetField(field, Hidden).SetValue(null, value);
        }

        protected static T Find<T>() where T : UnityEngine.Object
        {
            return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
        }

        protected static T[] FindAll<T>() where T : UnityEngine.Object
        {
            return (T[])UnityEngine.Object.FindObjectsOfType(typeof(T));
        }

        /// <summary>A button's click (or the message that its button sends), then a second of frames.</summary>
        protected static void Click(Component button, string message = "OnClick")
        {
            button.SendMessage(message);
            EngineHost.RunFor(1);
        }

        /// <summary>The shown alert's button with that caption (a key of the texts).</summary>
        protected static DelegateButton AlertButton(string caption)
        {
            return Array.Find(Find<AlertView>().GetComponentsInChildren<DelegateButton>(),
                button => button.GetComponentInChildren<UILabel>().text == Language.Get(caption));
        }

        public virtual void Dispose()
        {
        }
    }
}
