using System.Collections.Generic;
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
            Load(() => Scenes.Alerts(new GameObject("Loader")));
        }

        private static List<DelegateButton> Buttons()
        {
            return new List<DelegateButton>(Find<AlertView>().GetComponentsInChildren<DelegateButton>());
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
            var items = new List<InvGameItem> { InvGameItem.Create((long)BaseItemType.Gold, 300), new InvGameItem((int)BaseItemType.AxeT0) };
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
