using System;
using UnityEngine;

namespace Game.Tests.Screens
{
    /// <summary>
    /// The screens' tests run in scenes of the example's world: its item database in each, and its screens
    /// and popups in the Resources table (Scenes.RegisterScreens); the server's storage holds its defaults.
    /// An empty scene follows each test.
    /// </summary>
    public abstract class ScreensWorld : IDisposable
    {
        private static int scenes;

        static ScreensWorld()
        {
            Scenes.RegisterScreens();
            EngineHost.AddScene("ScreensEmpty", () => { });
        }

        /// <summary>Loads a new scene, the item database and what the action builds, awake on return.</summary>
        protected static void Load(Action build)
        {
            Epic.DataCommon.Storage.persistence = new StoragePersistence();
            string name = "ScreensTest" + (++scenes);
            EngineHost.AddScene(name, () =>
            {
                new GameObject("Database").AddComponent<InvDatabase>().items = Scenes.Items();
                build();
            });
            EngineHost.Start(name);
        }

        internal static T Find<T>() where T : UnityEngine.Object
        {
            return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
        }

        internal static T[] FindAll<T>() where T : UnityEngine.Object
        {
            return (T[])UnityEngine.Object.FindObjectsOfType(typeof(T));
        }

        public virtual void Dispose()
        {
            EngineHost.Start("ScreensEmpty");
        }
    }
}
