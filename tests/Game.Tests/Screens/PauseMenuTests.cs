/*
 * Tests the pause flow from the HUD and the popups reached from it. The pause button opens the
 * menu and sets Time.timeScale to 0, and closing the menu restores the scale or applies the chosen
 * speed. Links opened from the game info are checked in the console output captured by Console.
 * Cheats are checked against the server's account, and the review prompt is checked for when it
 * may show again.
 */
using System;
using System.IO;
using Epic.DataCommon.Helpers;
using UnityEngine;
using Xunit;

namespace Game.Tests.Screens
{
    /// <summary>P35 and P36: the HUD's pause button and the pause menu, the game's info and its links, the review prompt; a cheat.</summary>
    public class PauseMenuTests : HomeTest
    {
        [Fact]
        public void PauseButtonPausesTheGameUntilEscapeClosesTheMenu()
        {
            Click(Find<PauseButton>());
            Assert.NotNull(GameObject.Find("PauseMenu(Clone)"));
            Assert.True(TimeScaleManager.isPaused);
            // While the game is paused, the time scale is exactly zero.
            Assert.Equal(0f, Time.timeScale);

            EngineHost.KeyUp(KeyCode.Escape);
            Assert.False(PopUpController.IsAnyPopupActive());
            Assert.False(TimeScaleManager.isPaused);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void PauseMenuSpeedsTheGameOnceItResumes()
        {
            Click(Find<PauseButton>());
            // A speed chosen while paused leaves the scale at 0; only on closing does Fast give a
            // scale of 2.
            Click(Find<TimeScaleButton>());
            Assert.Equal(0f, Time.timeScale);

            Click(Find<ClosePopup>());
            Assert.Equal(TimeScaleManager.TimeMode.Fast, TimeScaleManager.Mode);
            Assert.Equal(2f, Time.timeScale);
        }

        [Fact]
        public void PauseMenuOpensTheGameInfoWithItsLinksAndSupportsMail()
        {
            Click(Find<PauseButton>());
            Click(Find<OpenPopUpButton>());
            GameInfo info = Find<GameInfo>();
            // The game info replaces the pause menu, yet the game stays paused until the info
            // popup is closed.
            Assert.Null(GameObject.Find("PauseMenu(Clone)"));
            Assert.True(TimeScaleManager.isPaused);
            Assert.Contains(CurrentBundleVersion.version, info.infoLabel.text);

            // Both clicks run inside Console, so every page they open is captured as text for the
            // checks below.
            string opened = Console(() =>
            {
                Click(Find<OpenURLButton>());
                Click(info.contactUs.GetComponent<UIButtonMessage>());
            });
            Assert.Contains("Application.OpenURL: http://www.publisher.example/news.php?m=policy", opened);
            Assert.Contains("Application.OpenURL: mailto:support@publisher.example?subject=", opened);

            Click(Find<ClosePopup>());
            Assert.False(PopUpController.IsAnyPopupActive());
            Assert.False(TimeScaleManager.isPaused);
        }

        [Fact]
        public void CheatsAddALevelToTheLeaderThenOpenTheMapLeavingHisExperienceOnTheServer()
        {
            int level = AccountState.CurrentHero.Level;

            // Each cheat asks for confirmation first; clicking Yes sends one Cheat operation and
            // raises the leader by one level.
            UIManager.TheMainUI.Cheat1();
            Click(AlertButton("Yes"));

            Assert.Equal(1, Sent(CustomOperationCode.Cheat));
            Assert.Equal(level + 1, AccountState.CurrentHero.Level);

            // Opening the map sends no experience (-1), which the server takes as none.
            UIManager.TheMainUI.OpenAllMap();
            Click(AlertButton("Yes"));
            Assert.Equal(2, Sent(CustomOperationCode.Cheat));
            Assert.Equal(29, Accounts[AccountState.Id].LevelProgress);
            // After the second cheat, the server's leader experience must still equal the
            // client's.
            Assert.Equal(AccountState.CurrentHero.Exp, Accounts[AccountState.Id].Leader.Exp);
        }

        [Fact]
        public void ReviewIsAskedFirstThenAWeekAfterLater()
        {
            ApplicationReview.CheckReviewAlertNeedShow(true);
            Click(AlertButton("Screens:RateApp.ButtonLater"));
            Assert.Null(Find<AlertView>());
            // The next showing must be one week ahead (7·24·60·60 = 604800 seconds), with two
            // seconds of slack for time passing during the test.
            Assert.InRange(ApplicationReview.NextShowTime - Util.Now, 7 * 24 * 60 * 60 - 2, 7 * 24 * 60 * 60);

            // Asked again straight away, no alert appears, because the next showing is still a
            // week ahead.
            ApplicationReview.CheckReviewAlertNeedShow(true);
            EngineHost.RunFor(1);
            Assert.Null(Find<AlertView>());
        }

        [Fact]
        public void ReviewRatedOpensTheStoreAndIsNotAskedAgain()
        {
            ApplicationReview.CheckReviewAlertNeedShow(true);
            // Rating opens the store page for the bundle identifier and sets IsRated.
            string opened = Console(() => Click(AlertButton("Screens:RateApp.ButtonRate")));
            Assert.Contains("Application.OpenURL: market://details?id=" + CurrentBundleVersion.identifier, opened);
            Assert.True(ApplicationReview.IsRated);
            Assert.Null(Find<AlertView>());
        }

        /// <summary>What the action writes to the console (the engine stand-in logs the pages it opens).</summary>
        private static string Console(Action action)
        {
            // Console.Out is redirected to a StringWriter and restored in finally, so a failing
            // action does not leave later output redirected.
            TextWriter console = System.Console.Out;
            StringWriter output = new StringWriter();
            System.Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                System.Console.SetOut(console);
            }
            return output.ToString();
        }
    }
}
