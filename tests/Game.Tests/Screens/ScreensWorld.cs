using System;
using UnityEngine;

namespace Game.Tests.Screens
{
    /// <summary>
    /// The screens' tests run in the example's world: its item database, and its screens and popups in
    /// the Resources table (Scenes.RegisterScreens).
    /// </summary>
    public abstract class ScreensWorld : IDisposable
    {
        private static bool registered;
        private readonly GameObject database;

        protected ScreensWorld()
        {
            if (!registered)
            {
                Scenes.RegisterScreens();
                registered = true;
            }
            database = new GameObject("Database");
            database.AddComponent<InvDatabase>().items = Scenes.Items();
        }

        public virtual void Dispose()
        {
            UnityEngine.Object.DestroyImmediate(database);
        }
    }
}
