using System;
using UnityEngine;

namespace Game.Tests.Screens
{
    /// <summary>
    /// The screens' tests run in scenes of the example's world: its item database in each, and its screens
    /// and popups in the Resources table; the server's storage holds its defaults.
    /// </summary>
    public abstract class ScreensWorld : GameTest
    {
        /// <summary>Loads a new scene, the item database and what the action builds, awake on return.</summary>
        protected static new void Load(Action build)
        {
            GameTest.Load(() =>
            {
                new GameObject("Database").AddComponent<InvDatabase>().items = Scenes.Items();
                build();
            });
        }
    }
}
