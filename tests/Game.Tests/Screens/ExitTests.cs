using Game.Tests.Network;
using UnityEngine;
using Xunit;
using static Game.Tests.Screens.ScreensWorld;

namespace Game.Tests.Screens
{
    /// <summary>P35: leaving the game from the main menu (its Escape, a confirmation, Application.Quit).</summary>
    public class ExitTests : MainMenuTest
    {
        public ExitTests()
        {
            // The alerts' layer, kept from the intro.
            Scenes.Alerts(new GameObject("Loader"));
            EngineHost.RunFrame();
        }

        private static DelegateButton Button(string caption)
        {
            foreach (DelegateButton button in Find<AlertView>().GetComponentsInChildren<DelegateButton>())
            {
                if (button.GetComponentInChildren<UILabel>().text == Language.Get(caption))
                {
                    return button;
                }
            }
            return null;
        }

        [Fact]
        public void EscapeAsksThenCancelKeepsTheGame()
        {
            EngineHost.KeyUp(KeyCode.Escape);
            Assert.Equal(Language.Get("CloseApplication.Title"), Find<AlertView>().header.text);

            Button("General.Cancel").SendMessage("OnClick");
            EngineHost.RunFor(1);
            Assert.Null(Find<AlertView>());
            Assert.False(EngineHost.hasQuit);
        }

        [Fact]
        public void EscapeAsksThenYesQuits()
        {
            EngineHost.KeyUp(KeyCode.Escape);
            Button("General.Yes").SendMessage("OnClick");
            Assert.True(EngineHost.hasQuit);
        }
    }
}
