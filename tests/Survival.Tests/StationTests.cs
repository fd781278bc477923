/*
 * Tests the station window that opens from the Region2 cloud on the world map. It covers the
 * chest's cells, locked cells unlocked with coins or a rewarded video, the inventory's actions for
 * the selected item, and moving items between chest, backpack and belt. Unlock state lives in
 * StationManager.Current and must survive closing and reopening the window. Every test reaches the
 * window through OpenRadar, which needs the frame step at its end before anything under
 * HUD/Station can be found.
 */
using System.Linq;
using Acme.Gui.Controllers;
using Advertising.Enums;
using Containers;
using Containers.Controllers;
using DefaultNamespace;
using Survival.Controllers;
using Survival.Signals;
using UnityEngine;
using Xunit;

namespace Survival.Tests
{
    public class StationTests : SceneTest
    {

        private void OpenRadar()
        {
            EngineHost.Tap("HUD/Interface/_map");
            EngineHost.Tap("WorldMap/_clouds/Region2/Cloud");
            EngineHost.Step();
        }

        /// <summary>
        /// Joins the station's Data values into one string with one character per lockable cell,
        /// for example "100" once only cell 0 is unlocked.
        /// </summary>
        private string Unlocked => string.Concat(Container.Resolve<StationManager>().Current.Data.Select(d => d.Value));

        [Fact]
        public void TheRadarCloudOpensTheStationWithItsChestAndTheInventory()
        {
            OpenRadar();

            // Two windows are open: the base window plus the station.
            Assert.Equal(2, Container.Resolve<WindowsController>().OpenWindows());
            Assert.Equal("Radar chest", Shown("HUD/Station/Chest/_headerLabel"));
            // The chest holds 8 cells, the belt is shown up to Cell4 and the backpack up to Cell14
            // but not Cell15.
            Assert.Equal(8, Container.Resolve<StationManager>().Current.StorageInput.Cells.Length);
            Assert.True(IsShown("HUD/Station/Inventory/_belt/Cell4"));
            Assert.True(IsShown("HUD/Station/Inventory/_backpack/Cell14"));
            Assert.False(IsShown("HUD/Station/Inventory/_backpack/Cell15"));
            EngineHost.Tap("HUD/Station/_close");
            Assert.False(IsShown("HUD/Station"));
        }

        [Fact]
        public void ALockedCellUnlocksByCoinsOrAVideoAndStaysUnlocked()
        {
            // Nine coins are not enough: the tap changes neither the unlocks ("000") nor the
            // coins.
            Coins = 9;
            OpenRadar();

            EngineHost.Tap("HUD/Station/Chest/Unlock0");
            Assert.Equal(("000", 9), (Unlocked, Coins));
            Coins = 20;
            // With 20 coins, two taps and a half-second wait leave coins at 10 with only cell 0
            // unlocked and its button hidden.
            EngineHost.Tap("HUD/Station/Chest/Unlock0");
            EngineHost.Tap("HUD/Station/Chest/Unlock0");
            EngineHost.Wait(0.5f);
            Assert.Equal(("100", 10), (Unlocked, Coins));
            Assert.False(IsShown("HUD/Station/Chest/Unlock0"));

            var ads = Container.Resolve<AdvertiseShow>();
            // With the ad service set to report Failed, the video unlock leaves Unlocked
            // unchanged. Set to Success, cell 1 unlocks.
            ads.SetForTest(true, Result.Failed, false);
            EngineHost.Step();
            EngineHost.Tap("HUD/Station/Chest/Unlock1");
            Assert.Equal("100", Unlocked);
            ads.SetForTest(true, Result.Success, false);
            EngineHost.Tap("HUD/Station/Chest/Unlock1");
            Assert.Equal("110", Unlocked);

            // With this setup the tap raises the no-internet alert and unlocks nothing. After
            // reopening, cells 0 and 1 stay unlocked and cell 2 stays locked.
            ads.SetForTest(false, Result.Failed, true);
            EngineHost.Step();
            EngineHost.Tap("HUD/Station/Chest/Unlock2");
            Assert.Equal("NO INTERNET CONNECTION", Shown("HUD/Alert/_description"));
            EngineHost.Tap("HUD/Alert/_ok");
            EngineHost.Tap("HUD/Station/_close");
            OpenRadar();
            Assert.False(IsShown("HUD/Station/Chest/Unlock0"));
            Assert.False(IsShown("HUD/Station/Chest/Unlock1"));
            Assert.True(IsShown("HUD/Station/Chest/Unlock2"));
        }

        [Fact]
        public void TheInventoryOffersUseSplitAndRemoveByTheSelectedItem()
        {
            Container.Resolve<AddItem>().Fire("Coconut", 2);
            Container.Resolve<AddItem>().Fire("Bandage", 1);
            Container.Resolve<AddItem>().Fire("PickAxe", 1);
            OpenRadar();

            // Lists which of the three action buttons are currently shown, in this order.
            string[] Offered() => new[] { "use", "split", "remove" }.Where(a => IsShown("HUD/Station/Inventory/_" + a)).ToArray();
            // The coconut in Cell0 gets use, split and remove. Tapping the same cell again
            // deselects it, the bandage in Cell1 gets only use, and the pickaxe in Cell2 gets only
            // remove.
            EngineHost.Tap("HUD/Station/Inventory/_belt/Cell0");
            Assert.Equal(new[] { "use", "split", "remove" }, Offered());
            EngineHost.Tap("HUD/Station/Inventory/_belt/Cell0");
            Assert.Empty(Offered());
            EngineHost.Tap("HUD/Station/Inventory/_belt/Cell1");
            Assert.Equal(new[] { "use" }, Offered());
            EngineHost.Tap("HUD/Station/Inventory/_belt/Cell1");
            EngineHost.Tap("HUD/Station/Inventory/_belt/Cell2");
            Assert.Equal(new[] { "remove" }, Offered());
            EngineHost.Tap("HUD/Station/_close");
            OpenRadar();
            // Reopening the window starts with no selection, so no actions are offered.
            Assert.Empty(Offered());
        }

        [Fact]
        public void ItemsMoveBetweenChestBackpackAndBeltByTapsAndDragsAndABeltCellIsTheHand()
        {
            Container.Resolve<AddItem>().Fire("Wood", 3);
            Container.Resolve<AddItem>().Fire("Spear", 1);
            OpenRadar();

            // Tapping a belt cell and then an empty chest cell moves the whole stack of wood into
            // chest Cell2.
            EngineHost.Tap("HUD/Station/Inventory/_belt/Cell0");
            EngineHost.Tap("HUD/Station/Chest/_inventory/Cell2");
            Assert.Equal("Wood x3", Shown("HUD/Station/Chest/_inventory/Cell2"));
            // The drag offsets decide the drop cell: this one lands the wood in backpack Cell3 and
            // empties the chest cell. The next one moves the spear from belt Cell1 to Cell4.
            EngineHost.Drag("HUD/Station/Chest/_inventory/Cell2", 100, -500);
            Assert.Equal("Wood x3", Shown("HUD/Station/Inventory/_backpack/Cell3"));
            Assert.Equal("", Shown("HUD/Station/Chest/_inventory/Cell2"));
            EngineHost.Drag("HUD/Station/Inventory/_belt/Cell1", 300, 0);
            Assert.Equal("Spear x1", Shown("HUD/Station/Inventory/_belt/Cell4"));

            // Tapping belt Cell4 makes the spear the hand item, and belt Cell0 stays empty because
            // the wood left it.
            EngineHost.Tap("HUD/Station/Inventory/_belt/Cell4");
            Assert.Equal("Spear", Container.Resolve<StackContainer>().Selected().Thing.Uid.Uid);
            Assert.Null(Container.ResolveId<IStorage>("belt").Cells[0].Thing);
        }
    }
}
