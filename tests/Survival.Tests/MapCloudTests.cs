/*
 * Drives the map cloud view over a hand-built hierarchy: a Clouds root whose regions each have a
 * clickable Cloud sprite plus Name and Hint renderers. Listen tints and wires the listed regions,
 * SetVisible removes a revealed region, and Unlisten undoes the tint and the wiring. The last test
 * turns an island billboard toward a player.
 */
using System.Collections.Generic;
using Survival.GlobalMap.MapView.MapGenerator;
using Survival.GlobalMap.MapView.Other;
using Survival.Islands.Data;
using UnityEngine;
using Xunit;

namespace Survival.Tests
{
    public class MapCloudTests : EngineTest
    {
        private readonly List<int> _clicks = new List<int>();
        private readonly CloudsOnMapView _clouds;

        public MapCloudTests()
        {
            _clouds = Add<CloudsOnMapView>(null, "Clouds");
            // Two regions, uids 1 and 2, sit at x 0 and x 100. The array is written into the
            // private field by reflection.
            EngineHost.Set(_clouds, "_regions", new[] { Region(1, 0), Region(2, 100) });
        }

        private MapCloud Region(int uid, float x)
        {
            var region = Add<MapCloud>(_clouds.gameObject, "Region" + uid);
            region.RegiounUid = uid;
            region.transform.position = new Vector3(x, 0, 0);
            Add<SpriteRenderer>(region.gameObject, "Cloud").gameObject.AddComponent<ClickableCloud>();
            Add<MeshRenderer>(region.gameObject, "Name");
            Add<MeshRenderer>(region.gameObject, "Hint");
            return region;
        }

        private Color Tint(int region) => EngineHost.Find("Clouds/Region" + region + "/Cloud").GetComponent<SpriteRenderer>().color;

        [Fact]
        public void ListenedRegionsAreTintedShowTheirNameAndReportAClick()
        {
            // Uid 5 has no region, so only region 2 is expected to change. A tap on region 1 is
            // not reported, while a tap and a 9, 9 drag on region 2 each report uid 2.
            _clouds.Listen(_clicks.Add, new List<int> { 2, 5 });

            Assert.Equal(Color.white, Tint(1));
            Assert.Equal(new Color(0.85f, 0.85f, 0.85f, 1), Tint(2));
            Assert.True(EngineHost.Find("Clouds/Region2/Name").activeSelf);
            EngineHost.Tap("Clouds/Region1/Cloud");
            EngineHost.Tap("Clouds/Region2/Cloud");
            EngineHost.Drag("Clouds/Region2/Cloud", 9, 9);
            Assert.Equal(new[] { 2, 2 }, _clicks);
        }

        [Fact]
        public void APressAndReleaseFarApartIsNoClick()
        {
            _clouds.Listen(_clicks.Add, new List<int> { 1 });

            // A 16, 0 move between press and release is expected to cancel the click, which a 9, 9
            // move of about 12.7 in length did not.
            EngineHost.Drag("Clouds/Region1/Cloud", 16, 0);

            Assert.Empty(_clicks);
        }

        [Fact]
        public void RevealedRegionsHideAndUnlistenRestoresWhite()
        {
            _clouds.Listen(_clicks.Add, new List<int> { 1, 2 });

            _clouds.SetVisible(1, true);
            // Uid 9 has no region and is expected to change nothing. Region 1 is gone afterwards,
            // so finding it throws.
            _clouds.SetVisible(9, true);
            _clouds.Unlisten();
            EngineHost.Tap("Clouds/Region2/Cloud");

            Assert.Throws<System.ArgumentException>(() => EngineHost.Find("Clouds/Region1"));
            Assert.Equal(Color.white, Tint(2));
            Assert.Empty(_clicks);
            Assert.Equal(2, _clouds.GetMaxRegions());
        }

        [Fact]
        public void IslandBillboardTurnsToThePlayerEveryTwoSeconds()
        {
            var player = new GameObject("Player") { tag = "Player" };
            player.transform.position = new Vector3(10, 5, 0);
            var island = new GameObject("Island");
            // The object is inactive while Island and Image are set, so whatever runs on
            // activation already sees both.
            island.SetActive(false);
            var billboard = island.AddComponent<IslandGameObject>();
            billboard.Island = new GameObject("Model");
            billboard.Image = Add<MeshRenderer>(island, "Image").gameObject;
            island.SetActive(true);
            float Facing() => billboard.Image.transform.eulerAngles.y;

            // The image's yaw follows the player's x and z offset from the origin: (10, 0) gives
            // 90, (0, 10) gives 0 and (-10, 0) gives -90.
            Assert.Equal(90, Facing(), 3);
            Assert.Equal(10, billboard.Image.GetComponent<MeshRenderer>().sortingOrder);
            EngineHost.Step();
            player.transform.position = new Vector3(0, 5, 10);
            // At 1.5 seconds the old angle still holds, and the turn shows only at 2 seconds.
            EngineHost.Wait(1.5f);
            Assert.Equal(90, Facing(), 3);
            EngineHost.Wait(0.5f);
            Assert.Equal(0, Facing(), 3);

            player.transform.position = new Vector3(-10, 0, 0);
            billboard.SpriteOn(true);
            Assert.Equal(-90, Facing(), 3);
            Assert.False(billboard.Island.activeSelf);
            billboard.SpriteOn(false);
            Assert.False(billboard.Image.activeSelf);
        }
    }
}
