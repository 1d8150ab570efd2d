using System.Linq;
using System.Reflection;
using Epic.DataCommon.Types;
using Game.Tests.Network;
using UnityEngine;
using Xunit;

namespace Game.Tests.Modes
{
    /// <summary>
    /// A test that plays the program from its first scene as a new player does: the intro, the main menu
    /// (signed in as a guest, with a party name), then play, which brings it to the home town. The requests
    /// the game sends are recorded.
    /// </summary>
    public abstract class ModesTest : MainMenuTest
    {
        protected readonly ServerDouble recording;

        protected ModesTest()
        {
            recording = new ServerDouble(server);
            LogInAsGuest();
            ChooseName("Arthur");
        }

        protected static void Play()
        {
            Tap("ChooseHeroMenu.OnPlayClick");
            Assert.True(RunUntil(() => Application.loadedLevelName == "HomeScene" && Hero.instance != null));
            // The party arrives through the teleport (TeleportArriveScript), then is free to move.
            EngineHost.RunFor(3);
            Assert.True(RunUntil(() => !Hero.Unit.InState("forced")));
            // The arrival may offer a popup (the day's bonus, promotions): the player closes it.
            if (PopUpController.IsAnyPopupActive())
            {
                PopUpController.ClosePopUp(true);
                EngineHost.RunFrame();
            }
        }

        /// <summary>Presses the shown alert's button of that caption (a key of the texts).</summary>
        protected static void PressAlert(string caption)
        {
            AlertView alert = Find<AlertView>();
            Assert.NotNull(alert);
            DelegateButton button = System.Array.Find(alert.GetComponentsInChildren<DelegateButton>(),
                each => each.GetComponentInChildren<UILabel>().text == Language.Get(caption));
            button.OnClick();
            EngineHost.RunFrame();
        }

        /// <summary>How many requests of that operation the game has sent.</summary>
        protected int Sent(CustomOperationCode operation)
        {
            return recording.requests.Count(request => request.OperationCode == (byte)operation);
        }

        /// <summary>The player's account as the game-server stand-in keeps it.</summary>
        protected GameServer.Account ServerAccount
        {
            get
            {
                var accounts = (System.Collections.Generic.Dictionary<long, GameServer.Account>)typeof(GameServer.Server)
                    .GetField("accounts", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(server);
                return accounts[AccountState.Id];
            }
        }

        protected static T Find<T>() where T : Object
        {
            return (T)Object.FindObjectOfType(typeof(T));
        }
    }
}
