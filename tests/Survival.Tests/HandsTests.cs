/*
 * Plays a full scene with the player's hands through the HUD. Items are given by firing AddItem,
 * and enemies are bare objects with a collider and hit points placed straight ahead. Each test
 * taps the use button and checks damage, durability, sounds and the activity icon. Take steps one
 * frame after firing, before the test checks anything.
 */
using System.Linq;
using Containers;
using Containers.Controllers;
using Containers.Models;
using DamageSystem;
using Statistics;
using PickAxe = Survival.Activities.PickAxe;
using Survival.Drawers;
using Survival.Signals;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Survival.Tests
{
    public class HandsTests : SceneTest
    {

        private static string ActivityIcon => EngineHost.Find("HUD/Interface/_activity").GetComponent<Image>().sprite.name;

        private static HitPoints Enemy(float distance, float hitPoints = 100)
        {
            // The wolf is tagged and layered as an enemy and placed the given distance along z,
            // and its collider is raised 1 unit.
            var enemy = new GameObject("Wolf") { tag = "Enemy", layer = LayerMask.NameToLayer("Enemy") };
            enemy.transform.position = new Vector3(0, 0, distance);
            enemy.AddComponent<SphereCollider>().center = new Vector3(0, 1, 0);
            HitPoints points = enemy.AddComponent<HitPoints>();
            points.Value = hitPoints;
            return points;
        }

        private void Take(string item)
        {
            Container.Resolve<AddItem>().Fire(item, 1);
            EngineHost.Step();
        }

        [Fact]
        public void WithNothingInHandUseDoesNothing()
        {
            HitPoints wolf = Enemy(1.5f);

            string log = Logged(() => EngineHost.Tap("HUD/Interface/_use"));

            Assert.Equal("icon-empty", ActivityIcon);
            Assert.Contains("Does nothing", log);
            Assert.Equal(100, wolf.Value);
            Assert.False(Object.FindObjectOfType<ArmsDrawer>().IsDrawing);
        }

        [Fact]
        public void APickaxeSwingsOncePerAttackTimeAndWearsOnAnEnemy()
        {
            HitPoints wolf = Enemy(2.2f);
            Take("PickAxe");
            Cell hand = Container.Resolve<StackContainer>().Selected();

            Assert.Equal("function_icon_04", ActivityIcon);
            Assert.True(EngineHost.Find("Player/Camera/PickAxe").activeSelf);
            string log = Logged(() =>
            {
                EngineHost.Tap("HUD/Interface/_use");
                // The second tap follows at once, so only one swing is expected. The log holds one
                // swing sound and one hit sound, and that hit takes 10 to 15 of the 100 points.
                EngineHost.Tap("HUD/Interface/_use");
            });

            Assert.InRange(wolf.Value, 85, 90);
            // After one hit the durability is 2. The two later hits, each after a waited second,
            // bring it to 0 and empty the hand, and together the three hits leave the wolf at 55
            // to 70.
            Assert.Equal(2, hand.Durability);
            Assert.Equal(new[] { "Sound pickaxe_swing", "Sound pickaxe_hit" }, Lines(log, "Sound"));
            EngineHost.Wait(1);
            EngineHost.Tap("HUD/Interface/_use");
            EngineHost.Tap("HUD/Interface/_use");
            EngineHost.Wait(1);
            EngineHost.Tap("HUD/Interface/_use");
            Assert.InRange(wolf.Value, 55, 70);
            Assert.Null(hand.Thing);
        }

        [Fact]
        public void TheSpearHitsEnemiesAndCountsOnlyANewSelection()
        {
            // The wolf is put at 3.5, farther than the pickaxe test's 2.2, and the spear is still
            // expected to reach it. One hit leaves 10 to 20 of its 40 points.
            HitPoints wolf = Enemy(3.5f, 40);
            Take("Spear");
            EngineHost.Wait(1);

            EngineHost.Tap("HUD/Interface/_use");

            Assert.InRange(wolf.Value, 10, 20);
            Assert.Equal(4, Container.Resolve<StackContainer>().Selected().Durability);
            Assert.Equal(1, Container.Resolve<StatisticsManager>().Get("player.get.spear"));
            Cell[] belt = Container.ResolveId<IStorage>("belt").Cells;
            // Moving the spear to belt cell 3 and selecting that cell counts as a new selection,
            // which raises the statistic from 1 to 2.
            belt[3].Swap(belt[0]);
            Container.Resolve<StackContainer>().Select(3);
            EngineHost.Wait(1);
            Assert.Equal(2, Container.Resolve<StatisticsManager>().Get("player.get.spear"));
            EngineHost.Tap("HUD/Interface/_use");
            // The test compares with == rather than Assert.Null, because a destroyed engine object
            // equals null only through the engine's equality operator.
            Assert.True(wolf == null);
        }

        [Fact]
        public void SwimmingWinsOverTheToolInHand()
        {
            Take("PickAxe");
            var pickAxe = Container.Resolve<PickAxe>();
            EngineHost.Tap("HUD/Interface/_use");
            Assert.True(pickAxe.IsUse());

            // While the player swims, the pickaxe stops being in use, and a tap a second later
            // leaves a wolf at distance 2 untouched.
            Container.Resolve<Swimming>().Fire(true);
            EngineHost.Step();
            Assert.False(pickAxe.IsUse());
            HitPoints wolf = Enemy(2);
            EngineHost.Wait(1);
            EngineHost.Tap("HUD/Interface/_use");

            Assert.Equal(100, wolf.Value);
            Container.Resolve<Swimming>().Fire(false);
            EngineHost.Step();
            Assert.Equal("function_icon_04", ActivityIcon);
        }

        [Fact]
        public void NewItemsStackThenFillTheBeltThenTheBackpack()
        {
            foreach (string item in new[] { "Wood", "Stone", "Fiber", "Rope", "Copper", "Wood", "Coconut" })
            {
                Container.Resolve<AddItem>().Fire(item, 2);
            }

            Cell[] belt = Container.ResolveId<IStorage>("belt").Cells;
            Cell backpack = Container.ResolveId<IStorage>("backpack").Cells[0];
            // Wood given twice stacks to 4 in one cell, and the five kinds fill the belt's cells.
            // The sixth kind, Coconut, goes to the first backpack cell.
            Assert.Equal(new[] { "Wood x4", "Stone x2", "Fiber x2", "Rope x2", "Copper x2" }, belt.Select(c => c.Thing.Uid + " x" + c.Quantity));
            Assert.Equal("Coconut", backpack.Thing.Uid.ToString());
        }

        /// <summary>
        /// Splits the log on the platform's newline and keeps, in order, the lines that start with
        /// the prefix.
        /// </summary>
        private static string[] Lines(string log, string start) =>
            System.Array.FindAll(log.Split(System.Environment.NewLine), l => l.StartsWith(start));
    }
}
