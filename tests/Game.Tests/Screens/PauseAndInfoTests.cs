using System;
using System.IO;
using Game.Tests.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests.Screens
{
    /// <summary>P35: the time scale and the game info on their own (PauseMenuTests and ExitTests take them in the game).</summary>
    public class PauseAndInfoTests : SceneObjects
    {
        [Fact]
        public void TimeScaleButtonStepsThroughTheModesAndBack()
        {
            var label = Root("Label").AddComponent<UILabel>();
            var button = Wake<TimeScaleButton>(Root("TimeScale"), b => b.textLabel = label);
            Assert.Equal("Time Normal", label.text);

            button.SendMessage("OnClick");
            Assert.Equal("Time Fast", label.text);
            Assert.Equal(2f, Time.timeScale);

            button.SendMessage("OnClick");
            Assert.Equal(TimeScaleManager.TimeMode.Normal, TimeScaleManager.Mode);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void GameInfoShowsTheVersionAndMailsSupport()
        {
            var info = Wake<GameInfo>(Root("GameInfo"), g =>
            {
                g.infoLabel = Child(g.gameObject, "Info").AddComponent<UILabel>();
                g.topButtons = Child(g.gameObject, "Top");
                g.contactUs = Child(g.gameObject, "Contact");
            });
            EngineHost.RunFrame();
            Assert.Contains(CurrentBundleVersion.version, info.infoLabel.text);

            Assert.Contains("Application.OpenURL: mailto:support@publisher.example?subject=", Console(() => info.SendMessage("SendEMail")));
        }

        /// <summary>What the action writes to the console (the engine stand-in logs the pages it opens).</summary>
        internal static string Console(Action action)
        {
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
