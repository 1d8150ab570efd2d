using Game.Tests.Network;
using UnityEngine;
using Xunit;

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

        [Fact]
        public void EscapeAsksThenCancelKeepsTheGame()
        {
            EngineHost.KeyUp(KeyCode.Escape);
            Assert.Equal(Language.Get("CloseApplication.Title"), Find<AlertView>().header.text);

            Click(AlertButton("General.Cancel"));
            Assert.Null(Find<AlertView>());
            Assert.False(EngineHost.hasQuit);
        }

        [Fact]
        public void EscapeAsksThenYesQuits()
        {
            EngineHost.KeyUp(KeyCode.Escape);
            AlertButton("General.Yes").SendMessage("OnClick");
            Assert.True(EngineHost.hasQuit);
        }
    }
}
