using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests.Network
{
    /// <summary>
    /// A test in the program's main menu scene (the example's scene table), reached as the program reaches
    /// it (the first scene, the intro with the objects it keeps, its button to the main menu) and tapped as
    /// a player taps it. The requests the game sends are recorded.
    /// </summary>
    public abstract class MainMenuTest : NetworkTest
    {
        protected readonly ChooseHeroMenu menu;
        protected readonly ServerDouble recording;

        protected MainMenuTest()
        {
            recording = new ServerDouble(server);
            EngineHost.Start(Scenes.First);
            Assert.True(RunUntil(() => Application.loadedLevelName == "Intro"));
            Tap("LoadScene.OnClick");
            Assert.True(RunUntil(() => Application.loadedLevelName == "MainMenu"));
            menu = (ChooseHeroMenu)Object.FindObjectOfType(typeof(ChooseHeroMenu));
            Assert.True(RunUntil(() => menu.loginSection.activeSelf));
        }

        /// <summary>
        /// "Component.Method" to the first active object holding the component, "Object/Component.Method" to the
        /// object of that name, then a second of frames.
        /// </summary>
        protected static void Tap(string target)
        {
            int slash = target.IndexOf('/');
            if (slash < 0)
            {
                Assert.True(EngineHost.Tap(target), target);
            }
            else
            {
                GameObject.Find(target.Substring(0, slash)).SendMessage(target.Substring(target.LastIndexOf('.') + 1));
            }
            EngineHost.RunFor(1);
        }

        /// <summary>How many requests of that operation the game has sent.</summary>
        protected int Sent(CustomOperationCode operation)
        {
            return recording.requests.Count(request => request.OperationCode == (byte)operation);
        }

        /// <summary>
        /// Logs in as a guest: a new account comes to its party name, a known one to the main screen.
        /// </summary>
        protected void LogInAsGuest()
        {
            Tap("LoginSection.OnLoginDeviceClick");
            Assert.True(RunUntil(() => menu.enterNameScreen.activeSelf || menu.mainScreen.activeSelf));
        }

        protected void ChooseName(string name)
        {
            menu.heroNameInput.text = name;
            Tap("ChooseHeroMenu.OnCreateClick");
        }
    }
}
