/*
 * Exercises the alert layer through AlertManager: each test shows an alert, finds its view in the
 * scene the constructor loads, clicks a button and checks the callbacks and whether the alert is
 * still visible. Buttons gathers the buttons under the current AlertView for the text-alert tests.
 * One test instead reads the project's source files and uses regular expressions to find every
 * text key passed to Language or to the alert helpers, then checks that each key has a text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Epic.DataCommon.Types;
using UnityEngine;
using Xunit;

namespace Game.Tests.Screens
{
    /// <summary>The alerts: text alerts and their buttons, the loading alert, the items alert, the price check.</summary>
    public class AlertsTests : ScreensWorld
    {
        public AlertsTests()
        {
            // xUnit builds a new instance for each test, so every test starts from a freshly
            // loaded alerts scene.
            Load(() => Scenes.Alerts(new GameObject("Loader")));
        }

        private static List<DelegateButton> Buttons()
        {
            // The list keeps the order that GetComponentsInChildren returns, and
            // CancelClosesWithoutTheOkAction takes index 1 as Cancel.
            return new List<DelegateButton>(Find<AlertView>().GetComponentsInChildren<DelegateButton>());
        }

        /// <summary>
        /// Each key that the built code names to the texts (a lookup, with its sheet if given; an alert's
        /// ".Title" and ".Message"; an OK/Cancel alert's two keys) has its text in the table, so none shows as itself.
        /// </summary>
        [Fact]
        public void EveryKeyThatTheCodeNamesHasAText()
        {
            string root = AppContext.BaseDirectory;
            // Walks up from the test output folder, one parent at a time, until a folder holding
            // Game.csproj is found.
            while (!File.Exists(Path.Combine(root, "Game.csproj")))
            {
                root = Path.GetDirectoryName(root);
            }
            // The project file is read as plain text only to find its "Compile Remove" entries, so
            // that sources excluded from the build are skipped.
            string project = File.ReadAllText(Path.Combine(root, "Game.csproj"));
            // Group 1 is the method, group 2 the first string literal (the key) and group 3 an
            // optional second literal. Only literal keys match, so a key built at run time is not
            // checked.
            var lookup = new Regex(@"Language\.(Get|GetFormatted|GetFormattedFromSheet)\(\s*""([^""]+)""\s*(?:,\s*""([^""]*)"")?\s*[,)]");
            // The first branch captures ShowAlertLang's single key in group 1, and the second
            // captures ShowAlertOkCancelLang's two keys in groups 2 and 3.
            var alert = new Regex(@"ShowAlertLang\(\s*""([^""]+)""|ShowAlertOkCancelLang\(\s*""([^""]+)"",\s*""([^""]+)""");
            var missing = new List<string>();
            foreach (string file in Directory.GetFiles(Path.Combine(root, "src"), "*.cs", SearchOption.AllDirectories))
            {
                // This is an exact text match, so the relative path must be spelled in the csproj
                // just as GetRelativePath writes it.
                if (project.Contains("Compile Remove=\"" + Path.GetRelativePath(root, file) + "\""))
                {
                    continue;
                }
                var keys = new List<string>();
                string source = File.ReadAllText(file);
                foreach (Match match in lookup.Matches(source))
                {
                    // For GetFormatted the second literal is a format argument, so it is dropped.
                    // For example, Language.Get("OK", "General") yields "General:OK", while
                    // GetFormatted("Score", "x") yields "Score".
                    bool sheet = match.Groups[3].Success && match.Groups[1].Value != "GetFormatted";
                    keys.Add(sheet ? match.Groups[3].Value + ":" + match.Groups[2].Value : match.Groups[2].Value);
                }
                foreach (Match match in alert.Matches(source))
                {
                    // ShowAlertLang("Sell") adds "Sell.Title" and "Sell.Message", and an OK/Cancel
                    // alert adds its two literals unchanged.
                    keys.AddRange(match.Groups[1].Success
                        ? new[] { match.Groups[1].Value + ".Title", match.Groups[1].Value + ".Message" }
                        : new[] { match.Groups[2].Value, match.Groups[3].Value });
                }
                // Every file is scanned before the assert, and each missing key is prefixed with
                // its file name, so one failure lists them all.
                missing.AddRange(keys.FindAll(key => !Language.Has(key)).ConvertAll(key => Path.GetFileName(file) + ": " + key));
            }
            Assert.Empty(missing);
        }

        [Fact]
        public void TextAlertRunsTheClickedButtonsActionAndCloses()
        {
            int clicks = 0;
            AlertManager.ShowAlert("Title", "Text", () => clicks++);

            AlertView view = Find<AlertView>();
            Assert.Equal("Title", view.header.text);
            Assert.Equal("Text", view.text.text);
            DelegateButton ok = Assert.Single(Buttons());
            Assert.Equal(Language.Get("General.OK"), ok.GetComponentInChildren<UILabel>().text);

            // After one click the action has run once, and the view has been destroyed, not just
            // hidden.
            Click(ok);

            Assert.Equal(1, clicks);
            Assert.False(AlertManager.IsVisible());
            Assert.Null(Find<AlertView>());
        }

        [Fact]
        public void CancelClosesWithoutTheOkAction()
        {
            bool ok = false;
            AlertManager.ShowAlertOkCancel("Sell", "Sure?", () => ok = true);
            List<DelegateButton> buttons = Buttons();
            Assert.Equal(2, buttons.Count);

            Click(buttons[1]);

            Assert.False(ok);
            Assert.False(AlertManager.IsVisible());
        }

        [Fact]
        public void LoadingAlertIsSharedAndCallsBackOnTimeout()
        {
            int timeouts = 0;
            // Two calls, each with a one-second timeout, leave a single view carrying the second
            // call's header. After 1.5 seconds the count is 1, so only one timeout callback runs.
            AlertManager.ShowLoadingAlert(() => timeouts++, 1);
            AlertManager.ShowLoadingAlert("Again", "Wait", () => timeouts++, 1);
            Assert.Single(FindAll<LoadingView>());
            Assert.Equal("Again", Find<LoadingView>().header.text);

            EngineHost.RunFor(1.5f);
            Assert.Equal(1, timeouts);

            AlertManager.HideLoadingAlert();
            Assert.False(AlertManager.IsLoadingAlertShown());
        }

        [Fact]
        public void ItemsAlertShowsTheItemsAndItsOkRunsOnce()
        {
            int oks = 0;
            // Gold is created with an amount of 300, which must appear as "300" on one reward's
            // amount label.
            var items = new List<InvGameItem> { InvGameItem.Create((long)BaseItemType.Gold, 300), new InvGameItem((int)BaseItemType.AxeT0) };
            // The OK action hides the alert itself; the test checks that it runs exactly once.
            AlertManager.ShowItemsAlert(items, () => { oks++; AlertManager.HideAlert(); });

            UIQuestRewardItem[] rewards = FindAll<UIQuestRewardItem>();
            Assert.Equal(2, rewards.Length);
            Assert.Contains(rewards, reward => reward.amount.text == "300");

            Click(Find<UIItemsAlert>().okButton);

            Assert.Equal(1, oks);
            Assert.False(AlertManager.IsVisible());
        }
    }
}
