/*
 * Gives every scene test the full game scene: the constructor builds it with SceneBuilder, keeps
 * its DiContainer for resolving services, and steps one frame before the test body runs. Helpers
 * read and set the player's coin count and read HUD text by path.
 */
using System;
using Game;
using Survival.Controllers;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Survival.Tests
{
    /// <summary>
    /// The game scene as the host builds it, after its first frame.
    /// </summary>
    public abstract class SceneTest : EngineTest
    {
        protected readonly DiContainer Container;

        protected SceneTest()
        {
            Container = SceneBuilder.Build().Container;
            EngineHost.Step();
        }

        protected int Coins
        {
            get => Container.Resolve<PlayerManager>().GetPlayerJson().Dublon;
            set => Container.Resolve<PlayerManager>().GetPlayerJson().Dublon = value;
        }

        protected static string Shown(string path) => EngineHost.Find(path).GetComponent<Text>().text;

        /// <summary>
        /// EngineHost.Find throws ArgumentException for a missing path, and this turns that into
        /// false.
        /// </summary>
        protected static bool IsShown(string path)
        {
            try
            {
                return EngineHost.Find(path) != null;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}
