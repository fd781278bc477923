/*
 * Tests the world-map visit flow. Tapping an island opens a requirements window if items are
 * missing, or else the swim pop-up with its description, distance, time and trophies. An island's
 * timer can be cleared with coins or a video before sailing. Sailing counts down, can be paused,
 * can be cut short, and ends by landing with the island's resources on its places. The tests treat
 * GlobalMapData island 0 as "1.1" and island 1 as "1.2".
 */
using System.Linq;
using Acme.Gui.Controllers;
using Acme.Utils;
using Advertising.Enums;
using DefaultNamespace;
using DefaultNamespace.Survival.Islands.View.Windows.View;
using Survival.GlobalMap;
using Survival.Signals;
using Survival.Views;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Survival.Tests
{
    public class VisitTests : SceneTest
    {
        private readonly WindowsController _windows;

        public VisitTests()
        {
            _windows = Container.Resolve<WindowsController>();
        }

        private IslandModel Island(int index) => Container.Resolve<GlobalMapData>().Islands[index];

        /// <summary>
        /// The step after opening the map is needed before the island objects under WorldMap can be
        /// tapped.
        /// </summary>
        private static void TapIsland(string uid)
        {
            EngineHost.Tap("HUD/Interface/_map");
            EngineHost.Step();
            EngineHost.Tap("WorldMap/Island" + uid);
        }

        /// <summary>
        /// Sprite names of the four trophy slots, in display order.
        /// </summary>
        private static string[] Trophies => Enumerable.Range(0, 4).Select(i => EngineHost.Find("HUD/SwimTo/Trophy" + i).GetComponent<Image>().sprite.name).ToArray();

        [Fact]
        public void AnIslandWhoseItemsAreMissingListsItsRequirements()
        {
            Container.Resolve<AddItem>().Fire("Rope", 2);
            Container.Resolve<AddItem>().Fire("Wood", 4);

            TapIsland("2.1");

            // Four wood against the five required keeps the requirements window on top of the base
            // window and the map, making three.
            Assert.Equal(3, _windows.OpenWindows());
            Assert.Equal("A stranded cargo container", Shown("HUD/Requirements/_description"));
            Assert.Equal("otmel", EngineHost.Find("HUD/Requirements/_picture").GetComponent<Image>().sprite.name);
            Assert.Equal(new[] { "Rope x2", "Wood x5" },
                new[] { "Rope", "Wood" }.Select(i => Shown("HUD/Requirements/_cells/" + i)));
            EngineHost.Tap("HUD/Requirements/_ok");
            // With the fifth wood added, the same island opens the swim pop-up instead.
            Container.Resolve<AddItem>().Fire("Wood", 1);
            EngineHost.Tap("WorldMap/Island2.1");
            Assert.Equal("A stranded cargo container", Shown("HUD/SwimTo/_description"));
        }

        [Fact]
        public void TheSwimPopUpDescribesTheIslandAndItsLowestChanceTrophies()
        {
            TapIsland("1.1");

            Assert.Equal("A sandbank with a few trees", Shown("HUD/SwimTo/_description"));
            Assert.Equal("sandbank", EngineHost.Find("HUD/SwimTo/_picture").GetComponent<Image>().sprite.name);
            Assert.Equal(new[] { "40 m", "8 s", "1" }, new[] { "_distance", "_time", "_enemies" }.Select(t => Shown("HUD/SwimTo/" + t)));
            // Island 1.2 lists only two trophies, so its remaining slots show icon_nothing.
            Assert.Equal(new[] { "icon_bandage", "icon_rope", "icon_coins", "icon_wood" }, Trophies);
            EngineHost.Tap("HUD/SwimTo/_close");
            EngineHost.Tap("WorldMap/Island1.2");
            Assert.Equal(new[] { "icon_rope", "icon_coconut", "icon_nothing", "icon_nothing" }, Trophies);
        }

        [Fact]
        public void AnIslandWaitIsResetByThreeCoinsOrAVideoBeforeSailing()
        {
            bool sailing = false;
            // The OR keeps sailing true once any Swimming signal carries true.
            Container.Resolve<Swimming>().Listen(swim => sailing |= swim);
            Island(0).TimerId = Container.Resolve<GameTimer>().StartWithoutSave(100);
            Coins = 2;
            TapIsland("1.1");

            // With 2 coins the OK tap leaves the timer running. With 3 coins it clears the timer
            // and spends all 3 without sailing, and the wait element disappears.
            Assert.Equal("Wait, or pay 3 coins", Shown("HUD/SwimTo/_wait/Label"));
            EngineHost.Tap("HUD/SwimTo/_ok");
            Assert.NotEqual(0, Island(0).TimerId);
            Coins = 3;
            EngineHost.Tap("HUD/SwimTo/_ok");
            Assert.Equal((0, 0, false), (Island(0).TimerId, Coins, sailing));
            Assert.Throws<System.ArgumentException>(() => EngineHost.Find("HUD/SwimTo/_wait"));
            EngineHost.Tap("HUD/SwimTo/_close");

            Island(1).TimerId = Container.Resolve<GameTimer>().StartWithoutSave(100);
            // With the video set to succeed, island 1.2 shows the video option. The first OK
            // clears its timer and the second starts sailing.
            Container.Resolve<AdvertiseShow>().SetForTest(true, Result.Success, false);
            EngineHost.Tap("WorldMap/Island1.2");
            Assert.True(EngineHost.Find("HUD/SwimTo/_video").activeSelf);
            EngineHost.Tap("HUD/SwimTo/_ok");
            Assert.Equal(0, Island(1).TimerId);
            EngineHost.Tap("HUD/SwimTo/_ok");
            Assert.True(sailing);
        }

        [Fact]
        public void SailingCountsDownThenLandsWithTheIslandsResourcesOnItsPlaces()
        {
            TapIsland("1.1");
            EngineHost.Tap("HUD/SwimTo/_ok");

            // Sailing closes the map and the pop-up, leaving one window, and shows the shading.
            Assert.Equal(1, _windows.OpenWindows());
            Assert.True(EngineHost.Find("HUD/Shading").activeSelf);
            EngineHost.Wait(1.3f);
            // After 1.3 seconds of the 8 s and 40 m trip, the display reads 00:07 and 35.00 m.
            // Three seconds spent paused do not move the clock.
            Assert.Equal(("00:07", "35.00 m"), (Shown("HUD/Swim/_time"), Shown("HUD/Swim/_distance")));
            var swim = Object.FindObjectOfType<SwimIslandWindow>();
            swim.Pause();
            EngineHost.Wait(3);
            swim.Resume();
            EngineHost.Step();
            Assert.Equal("00:07", Shown("HUD/Swim/_time"));
            EngineHost.Wait(8);

            Assert.Null(Object.FindObjectOfType<SwimIslandWindow>());
            // The island's three places are listed here; two of them get resources, three markers
            // are shown, and the player lands at (0, 0, 32).
            Vector3[] places = { new Vector3(-4, 0, 40), new Vector3(4, 0, 40), new Vector3(0, 0, 44) };
            Assert.Equal(2, Object.FindObjectsOfType<ResChangerView>().Count(r => places.Contains(r.transform.position)));
            Assert.Equal(3, EngineHost.Find("HUD/Markers").transform.childCount);
            Assert.Equal(new Vector3(0, 0, 32), Object.FindObjectOfType<Movement>().transform.position);
        }

        [Fact]
        public void CoinsOrAVideoCutTheSailShort()
        {
            TapIsland("1.1");
            EngineHost.Tap("HUD/SwimTo/_ok");
            EngineHost.Wait(1.3f);

            // Paying with coins ends the sail at once, spends the coins down to 0, and lands with
            // three markers.
            EngineHost.Tap("HUD/Swim/_coinsAcc");
            Assert.Equal(0, Coins);
            Assert.Equal(3, EngineHost.Find("HUD/Markers").transform.childCount);

            Container.Resolve<AdvertiseShow>().SetForTest(true, Result.Success, false);
            // Clearing island 1.2's timer lets it be sailed to. Ending that trip with the video
            // leaves island 1.1's timer set after the player has left it.
            Island(1).TimerId = 0;
            TapIsland("1.2");
            EngineHost.Tap("HUD/SwimTo/_ok");
            EngineHost.Wait(1.3f);
            EngineHost.Tap("HUD/Swim/_videoAcc");
            Assert.Null(Object.FindObjectOfType<SwimIslandWindow>());
            Assert.NotEqual(0, Island(0).TimerId);
        }
    }
}
