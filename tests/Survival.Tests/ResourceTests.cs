/*
 * Tests resource spawning on an island through the scene's SpawingResOnIslandManager. Each test
 * builds an island object with place transforms and calls Create to spawn resources on them. It
 * then drives the HUD by tapping each resource's marker and letting frames run, and reads gathered
 * amounts from the "belt" storage. The first test destroys and recreates the spawn on the same
 * IslandModel to check that a resource's state outlives the rebuild. The helpers rely on a fresh
 * scene per test, because Spawned uses Single and fails when two matching clones exist.
 */
using System.Linq;
using Containers;
using Containers.Controllers;
using Containers.Models;
using Survival.Islands.Data;
using Survival.Islands.ResOnIsland;
using Survival.Signals;
using Survival.Views;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Survival.Tests
{
    public class ResourceTests : SceneTest
    {
        /// <summary>
        /// Resolved in the constructor, after SceneTest has built the scene, so it is the spawner
        /// that scene's container holds.
        /// </summary>
        private readonly SpawingResOnIslandManager _spawner;
        /// <summary>
        /// Both Create calls in a test get this one model, which is how the second Create can see
        /// what happened after the first.
        /// </summary>
        private readonly IslandModel _island = new IslandModel { Index = new Index { Archipelago = 1, Island = 1 } };

        public ResourceTests()
        {
            _spawner = Container.Resolve<SpawingResOnIslandManager>();
        }

        /// <summary>
        /// Creates an "Island" EnvironmentModel and writes one child "Place" transform per position
        /// into its _places field through EngineHost.Set, giving Create somewhere to put resources.
        /// Two positions give two places, and in the first test two markers.
        /// </summary>
        private static EnvironmentModel Places(params Vector3[] places)
        {
            EnvironmentModel model = Add<EnvironmentModel>(null, "Island");
            // ToArray forces the lazy Select, so every transform exists and is parented before the
            // field is set.
            EngineHost.Set(model, "_places", places.Select(p =>
            {
                Transform place = new GameObject("Place").transform;
                place.SetParent(model.transform);
                place.position = p;
                return place;
            }).ToArray());
            return model;
        }

        /// <summary>
        /// Instantiated prefabs carry a "(Clone)" suffix, so "ResTree" matches "ResTree(Clone)".
        /// Single throws if there is none or more than one.
        /// </summary>
        private static GameObject Spawned(string prefab) => Object.FindObjectsOfType<ResChangerView>().Single(r => r.name == prefab + "(Clone)").gameObject;

        private static int Markers => EngineHost.Find("HUD/Markers").transform.childCount;

        /// <summary>
        /// A resource's marker is named by the resource's instance ID. The Wait after the tap lets
        /// the walk or the gather play out before the caller asserts.
        /// </summary>
        private static void Hit(GameObject res)
        {
            EngineHost.Tap("HUD/Markers/" + res.GetInstanceID());
            EngineHost.Wait(6);
        }

        /// <summary>
        /// Adds up quantities over every belt cell, whatever the item, so any gathered item counts.
        /// </summary>
        private int Gathered() => Container.ResolveId<IStorage>("belt").Cells.Sum(c => c.Quantity);

        [Fact]
        public void ResourcesAreWalkedToGatheredUsedUpAndKeptAcrossVisits()
        {
            Vector3[] places = { new Vector3(0, 0, 10), new Vector3(8, 0, 0) };
            _spawner.Create(_island, Places(places));
            GameObject tree = Spawned("ResTree");
            Vector3 treePlace = tree.transform.position;

            Assert.Equal(2, Markers);
            // The first tap only walks the player up: the Movement object must end 1.3 to 1.7
            // units from the tree, with nothing gathered yet.
            Hit(tree);
            Assert.InRange((tree.transform.position - Object.FindObjectOfType<Movement>().transform.position).magnitude, 1.3f, 1.7f);
            Assert.Equal(0, Gathered());
            Hit(tree);
            Assert.InRange(Gathered(), 1, 2);
            // Two more taps exhaust the tree. Its marker goes (2 → 1) and its _exhausted child
            // becomes active.
            Hit(tree);
            Hit(tree);
            Assert.Equal(1, Markers);
            Assert.True(EngineHost.Find(tree.name + "/_exhausted").activeSelf);

            GameObject stone = Spawned("ResStone");
            // Unity's overloaded == makes destroyed objects compare equal to null, which is what
            // the next assert relies on.
            _spawner.Destroy();
            Assert.True(tree == null && stone == null);
            // The island object is removed separately, so the second Create gets a fresh
            // EnvironmentModel with the same places.
            Object.Destroy(Object.FindObjectOfType<EnvironmentModel>().gameObject);
            Assert.Equal(0, Markers);
            _spawner.Create(_island, Places(places));
            // Recreated on the same places and the same model, the tree comes back where it was,
            // still exhausted and still without a marker.
            Assert.Equal(treePlace, Spawned("ResTree").transform.position);
            Assert.Equal(1, Markers);
            Assert.True(EngineHost.Find(Spawned("ResTree").name + "/_exhausted").activeSelf);
        }

        [Fact]
        public void AToolResourceNeedsTheToolInHandAndSceneObjectsNearbyBecomeGatherableAfterOneWithoutARow()
        {
            _spawner.Create(_island, Places(new Vector3(0, 0, 12), new Vector3(0, 0, 6)));
            // Scene objects are made gatherable by a marker component. One is typed Oil, and the
            // others sit 20 and 50 units out along x.
            Bush(new Vector3(-20, 0, 0), ResType.Oil);
            GameObject near = Bush(new Vector3(20, 0, 0));
            GameObject far = Bush(new Vector3(50, 0, 0));
            // This bush overlaps the stone's spot one unit away and is expected to be destroyed
            // rather than turned into a resource.
            GameObject covered = Bush(Spawned("ResStone").transform.position + new Vector3(1, 0, 0));

            // Turns marked scene objects around the origin into resources. Afterwards the covered
            // bush is gone, the far one has no marker and three markers are shown.
            _spawner.CreateResFromObjectsOnScene(Vector3.zero);
            Hit(Spawned("ResStone"));

            // Without a pickaxe in hand, hitting the stone only shows this message and adds
            // nothing.
            Assert.Equal("Take a pickaxe in hand", EngineHost.Find("HUD/Interface/_message").GetComponent<Text>().text);
            Assert.Equal(0, Gathered());
            Assert.True(covered == null);
            Assert.Equal(3, Markers);
            // EngineHost.Find throws ArgumentException for a path that isn't shown, so this
            // asserts the far bush has no marker.
            Assert.Throws<System.ArgumentException>(() => EngineHost.Find("HUD/Markers/" + far.GetInstanceID()));
            Hit(near);
            Assert.InRange(Gathered(), 1, 2);
        }

        [Fact]
        public void APickaxeSwingMinesTheStoneInFrontAndItsMarkerMinesItWithThePickaxeInHand()
        {
            _spawner.Create(_island, Places(new Vector3(0, 0, 12), new Vector3(8, 0, 0)));
            GameObject stone = Spawned("ResStone");
            // Moves the stone 1.5 units ahead on z, in front of the player, so the swing from the
            // use button reaches it.
            stone.transform.position = new Vector3(0, 0, 1.5f);
            Container.Resolve<AddItem>().Fire("PickAxe", 1);
            // One frame lets the added pickaxe settle into the hand cell before Selected is read.
            EngineHost.Step();
            Cell hand = Container.Resolve<StackContainer>().Selected();
            int Stones() => Container.ResolveId<IStorage>("belt").Cells.Where(c => c.Thing?.Uid.Uid == "Stone").Sum(c => c.Quantity);

            // The swing gives 1 to 3 stones and takes durability to 2. A marker hit then mines
            // again and takes it to 1.
            EngineHost.Tap("HUD/Interface/_use");
            EngineHost.Wait(1);
            Assert.InRange(Stones(), 1, 3);
            Assert.Equal(2, hand.Durability);

            int mined = Stones();
            Hit(stone);
            Assert.InRange(Stones() - mined, 1, 3);
            Assert.Equal(1, hand.Durability);
            Assert.Equal(1, Markers);
        }

        /// <summary>
        /// A bare GameObject on the ResOnIslandExisting layer with a SphereCollider and a
        /// ResOnIslandComponentMarker carrying its type, which defaults to Bush.
        /// </summary>
        private static GameObject Bush(Vector3 position, ResType type = ResType.Bush)
        {
            var bush = new GameObject("Bush") { layer = LayerMask.NameToLayer("ResOnIslandExisting") };
            bush.transform.position = position;
            bush.AddComponent<SphereCollider>();
            bush.AddComponent<ResOnIslandComponentMarker>().Type = type;
            return bush;
        }
    }
}
