using System;
using System.IO;
using Game.Tests.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests.Screens
{
    /// <summary>P35: pause, game info, review, exit and time scale.</summary>
    public class PauseAndInfoTests : SceneObjects
    {
        [Fact]
        public void TimeScaleButtonStepsThroughTheModesAndBack()
        {
            try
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
            finally
            {
                TimeScaleManager.Mode = TimeScaleManager.TimeMode.Normal;
            }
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

            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                info.SendMessage("SendEMail");
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("Application.OpenURL: mailto:support@publisher.example?subject=", output.ToString());
        }
    }
}
