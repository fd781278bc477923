/*
 * Loads the island data assets through Resources and checks their lookups. A missing key gives
 * null, an empty list or the first entry, and random picks are sampled many times and checked by
 * range.
 */
using System.Collections.Generic;
using System.Linq;
using DefaultNamespace.Survival.Islands;
using Survival.Islands.Data;
using Survival.Islands.Data.Drop;
using Survival.Islands.ResOnIsland;
using UnityEngine;
using Xunit;

namespace Survival.Tests
{
    public class IslandDataTests : EngineTest
    {
        [Fact]
        public void IslandLookupsGiveThePrefabModelTrophiesIconAndPicture()
        {
            // Only the Sandbank prefab is made, with an environment model as its child, so
            // Container and Bunker have no prefab and give null.
            GameObject prefab = EngineHost.CreatePrefab("IslandSandbank");
            prefab.AddComponent<IslandGameObject>();
            EnvironmentModel model = Add<EnvironmentModel>(prefab, "Environment");
            var islands = Resources.Load<IslandPrefabs>("Islands");

            Assert.Same(model, islands.GetEnvironmentModel(IslandTypes.Sandbank));
            Assert.Null(islands.GetEnvironmentModel(IslandTypes.Container));
            Assert.Null(islands.GetPrefab(IslandTypes.Bunker));
            Assert.Equal(new[] { "PickAxe", "Nothing", "Nothing" },
                islands.GetItems(new List<string> { "PickAxe", null, "" }).Select(i => i.Uid.Uid));
            Assert.Equal("map_lighthouse", islands.GetMapIcon(IslandTypes.LightHouse).name);
            Assert.Equal("sandbank", islands.GetPicture(IslandTypes.Sandbank));
            // Islands without a picture of their own are expected to give otmel.
            Assert.Equal("otmel", islands.GetPicture(IslandTypes.Container));
            Assert.Equal("otmel", islands.GetPicture(IslandTypes.Bunker));
        }

        [Fact]
        public void TrashFallsBackToTheFirstPrefabAndGrassIsPickedFromTheList()
        {
            var trash = Resources.Load<TrashPrefabs>("IslandTrash");

            Assert.Equal("TrashRock", trash.Get("Rock").name);
            Assert.Equal("TrashPalm", trash.Get("Anchor").name);
            // If the three grasses were equally likely, thirty draws would miss one of them with a
            // chance of about 3 × (2/3)^30, near 0.00002.
            var grass = Enumerable.Range(0, 30).Select(_ => trash.GetRandomGrass().name).Distinct().OrderBy(n => n);
            Assert.Equal(new[] { "Grass1", "Grass2", "Grass3" }, grass);
        }

        [Fact]
        public void DropsFallBackToTheFirstArchipelagoAndClear()
        {
            var drops = Resources.Load<Drops>("Drops");

            Assert.Equal(2, drops.Get(2).Archipelago);
            // Archipelago 7 is unknown, so the first entry, archipelago 1, comes back. After Clear
            // even a known number throws.
            Assert.Equal(1, drops.Get(7).Archipelago);
            drops.Clear();
            Assert.Throws<System.ArgumentOutOfRangeException>(() => drops.Get(1));
        }

        [Fact]
        public void IslandResourcesListTypesAndShowItemsWithDefaults()
        {
            var data = Resources.Load<ResOnIslandData>("ResOnIsland");

            Assert.Equal(new[] { ResType.Tree, ResType.Stone }, data.GetResTypesForIsland("1.1"));
            Assert.Equal("PickAxe", data.GetResForIsland("1.1")[1].Tools);
            Assert.Empty(data.GetResForIsland("9.9"));
            Assert.Empty(data.GetResTypesForIsland("9.9"));
            Assert.Equal(new[] { "Wood", "Stone" }, data.GetShowInWindowResForIsland("1.1"));
            Assert.Equal(new[] { "Fern", "Reed", "Copper", "Sulfur" }, data.GetShowInWindowResForIsland("1.2"));
            // Island 1.2 and an unknown island both give the same four items.
            Assert.Equal(new[] { "Fern", "Reed", "Copper", "Sulfur" }, data.GetShowInWindowResForIsland("9.9"));
        }

        [Fact]
        public void RandomDropIsWeightedWithTheFirstEntryTakingTheExtraChance()
        {
            Res tree = Resources.Load<ResOnIslandData>("ResOnIsland").GetResForIsland("1.1")[0];

            var drops = Enumerable.Range(0, 2000).Select(_ => tree.GetRandomRes()).ToList();

            var wood = drops.Where(d => d.Item == "Wood").ToList();
            // Out of 2000 draws, 1500 to 1700 must be Wood, which is 75 to 85 percent, in stacks
            // of 1 or 2. Every other draw is one Fiber.
            Assert.InRange(wood.Count, 1500, 1700);
            Assert.Equal(new[] { 1, 2 }, wood.Select(d => d.Quantity).Distinct().OrderBy(q => q));
            Assert.All(drops.Where(d => d.Item != "Wood"), d => Assert.Equal(("Fiber", 1), (d.Item, d.Quantity)));
        }
    }
}
