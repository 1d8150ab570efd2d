using Game.Tests.Network;
using UnityEngine;
using Xunit;

namespace Game.Tests.Modes
{
    /// <summary>
    /// A test that plays the program from its first scene as a new player does: the intro, the main menu
    /// (signed in as a guest, with a party name), then play, which brings it to the home town.
    /// </summary>
    public abstract class ModesTest : MainMenuTest
    {
        protected ModesTest()
        {
            LogInAsGuest();
            ChooseName("Arthur");
        }

        /// <summary>A blow that no unit survives.</summary>
        protected static void Kill(BaseUnit unit)
        {
            unit.ApplyDamage(1e6f, Vector3.zero, 0, null);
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
    }
}
