/*
 * Opens the world map from the HUD in a full scene and checks its camera, its cloud regions and
 * the anchor pop-up. Open windows are counted through WindowsController.
 */
using System.Collections.Generic;
using System.Linq;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Survival.Components;
using Survival.GlobalMap;
using Survival.Signals;
using UnityEngine;
using Xunit;

namespace Survival.Tests
{
    public class MapTests : SceneTest
    {
        private readonly WindowsController _windows;

        public MapTests()
        {
            _windows = Container.Resolve<WindowsController>();
        }

        private static void OpenMap()
        {
            EngineHost.Tap("HUD/Interface/_map");
            EngineHost.Wait(1);
        }

        [Fact]
        public void TheMapOpensCentredMovesWithinItsBoundsAndHomeClosesIt()
        {
            OpenMap();
            Transform camera = EngineHost.Find("WorldMap/_camera").transform;

            Assert.Equal(2, _windows.OpenWindows());
            // With no anchor chosen, the camera starts at (10, 5). Four drags of (-4, 2) are
            // expected to end at (200, -100), with z kept at -10.
            Assert.Equal(new Vector3(10, 5, -10), camera.position);
            for (int i = 0; i < 4; i++)
            {
                EngineHost.Drag("HUD/Map/_touchpad", -4, 2);
            }

            Assert.Equal(new Vector3(200, -100, -10), camera.position);
            EngineHost.Tap("HUD/Map/_homeButton");
            Assert.Equal(1, _windows.OpenWindows());
            Assert.False(IsShown("WorldMap"));

            Container.Resolve<GlobalMapManager>().SetCurrentAnchor(1);
            OpenMap();
            // After anchor 1 is set as current, the next opening starts at (50, -60).
            Assert.Equal(new Vector3(50, -60, -10), EngineHost.Find("WorldMap/_camera").transform.position);
        }

        [Fact]
        public void ACloudOpensTheRadarStationOrTellsToCraftOneButNotUnderAPopUp()
        {
            var opened = new List<UIStationComponent>();
            Container.Resolve<OpenStation>().Listen(opened.Add);
            OpenMap();

            EngineHost.Tap("WorldMap/Anchor1");
            EngineHost.Tap("WorldMap/_clouds/Region2/Cloud");
            // While the Anchor1 pop-up is open, a cloud tap opens nothing. Once the pop-up is
            // closed, region 1 is already hidden.
            Assert.Empty(opened);
            EngineHost.Tap("HUD/Anchor/_close");
            Assert.False(IsShown("WorldMap/_clouds/Region1"));
            EngineHost.Tap("WorldMap/_clouds/Region2/Cloud");

            Assert.Equal("Radar", opened.Single().Station);
            Assert.False(IsShown("WorldMap"));
            // After going back and destroying the station, tapping region 3 is expected to show
            // the craft message and leave one window open.
            Container.Resolve<OnBack>().Fire();
            Object.Destroy(opened[0].gameObject);
            OpenMap();
            EngineHost.Tap("WorldMap/_clouds/Region3/Cloud");
            Assert.Equal("Craft a Radar station to look under the clouds", Shown("HUD/Interface/_message"));
            Assert.Equal(1, _windows.OpenWindows());
        }

        [Fact]
        public void AnAnchorPopUpShowsTimeAndCostsAndOkMovesTheRaftThere()
        {
            OpenMap();

            EngineHost.Tap("WorldMap/Anchor1");
            Assert.Equal("REEF", Shown("HUD/Anchor/_description"));
            Assert.Equal("01:02:05", Shown("HUD/Anchor/_timeObjects/_time"));
            Assert.Equal("2", Shown("HUD/Anchor/_costsObject/_food"));
            // OK on Anchor1 makes Reef the current anchor. The Anchor0 pop-up opened afterwards
            // hides its cost and time groups.
            EngineHost.Tap("HUD/Anchor/_ok");
            EngineHost.Tap("WorldMap/Anchor0");
            Assert.False(IsShown("HUD/Anchor/_costsObject"));
            Assert.False(IsShown("HUD/Anchor/_timeObjects"));
            EngineHost.Tap("HUD/Anchor/_close");

            Assert.Equal("Reef", Container.Resolve<GlobalMapManager>().GetCurrentAnchor().Name);
            Assert.Equal(2, _windows.OpenWindows());
        }
    }
}
