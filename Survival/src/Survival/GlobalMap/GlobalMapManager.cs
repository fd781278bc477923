/*
 * Builds one IslandManager per island of GlobalMapData through the DI container and tracks the
 * current anchor index. TryVisitIsland finds the island by uid and checks the items IslandRequired
 * lists against belt and backpack counts. It then either fires the requirement window signal or
 * fills in the swim window and opens it through WindowsController.
 */
using System.Collections.Generic;
using System.Linq;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Containers.Controllers;
using DefaultNamespace.Survival.Islands;
using DefaultNamespace.Survival.Islands.View;
using DefaultNamespace.Survival.Islands.View.Windows.Managers;
using IslandCheckConditions;
using Survival.Islands.Data;
using Survival.Views;
using Zenject;

namespace Survival.GlobalMap
{
    /// <summary>
    /// The islands of the map, each with its own IslandManager, and the anchor the raft lies at.
    /// </summary>
    public class GlobalMapManager
    {
        private readonly GlobalMapData _data;
        private readonly List<IslandManager> _islands;
        private readonly IslandRequired _required;
        private readonly StackContainer _inventory;
        private readonly SwimToIslandWindowManager _swimToIsland;
        private readonly WindowsController _windows;
        private readonly OpenSignal<RequestManager, DataForRequirementWindow> _requirements;
        private readonly Boat _boat;
        private readonly Movement _player;
        private int _anchor;

        public GlobalMapManager(GlobalMapData data, DiContainer container, IslandRequired required, StackContainer inventory,
            SwimToIslandWindowManager swimToIsland, WindowsController windows, Boat boat, Movement player)
        {
            _data = data;
            // _islands keeps the order of data.Islands, one manager per model.
            _islands = data.Islands.Select(model => container.Instantiate<IslandManager>(model)).ToList();
            _required = required;
            _inventory = inventory;
            _swimToIsland = swimToIsland;
            _windows = windows;
            _requirements = windows.Window<RequestManager, DataForRequirementWindow>();
            _boat = boat;
            _player = player;
        }

        public Anchor GetCurrentAnchor()
        {
            // _anchor starts at 0, so before SetCurrentAnchor this returns the first anchor. An
            // index outside Anchors throws.
            return _data.Anchors[_anchor];
        }

        public void SetCurrentAnchor(int anchor)
        {
            _anchor = anchor;
        }

        /// <summary>
        /// Offers the swim to the island, or lists what it requires while the inventory lacks any of it.
        /// </summary>
        public void TryVisitIsland(Index index)
        {
            // First throws when no island model has that uid.
            IslandManager island = _islands.First(i => i.GetModel().Index.GetUid() == index.GetUid());
            IslandModel model = island.GetModel();
            IslandRequiredModel requirements = _required.Get(index.GetUid());
            // One short item blocks the visit. If an island needs 3 of a uid and the belt and
            // backpack hold 2, the requirement list opens instead. An island with no entry in
            // IslandRequired needs nothing.
            if (requirements != null && requirements.Items.Any(item => _inventory.Count(item.Uid) < item.Count))
            {
                _requirements.Fire(new DataForRequirementWindow { Requirements = requirements, Model = model });
                return;
            }

            // Distance is measured from the player's world position, not from the current anchor.
            float distance = (model.WorldPosition - _player.transform.position).magnitude;
            _swimToIsland.SetIslandManager(island);
            // The time is truncated: 25 units at boat speed 4 gives 6.
            _swimToIsland.SetParameters(distance, (int)(distance / _boat.Speed), model.Enemies);
            _swimToIsland.SetDescription(model.GetDescription());
            _windows.Open(_swimToIsland);
        }
    }
}
