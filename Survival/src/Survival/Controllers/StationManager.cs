/*
 * Opens the station window when OpenStation fires, keeping one StationInstance per station name.
 * The first opening creates an 8-cell Storage and passes LOCKED_CELLS, which is 3. Later openings
 * reuse that instance, so its chest persists between visits.
 */
using System.Collections.Generic;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Containers;
using Survival.Components;
using Survival.Models;
using Survival.Signals;
using Survival.Windows;

namespace Survival.Controllers
{
    /// <summary>
    /// Opens the station window for a station, with the chest that station keeps.
    /// </summary>
    public class StationManager
    {
        private const int CHEST_SIZE = 8;
        private const int LOCKED_CELLS = 3;

        private readonly Dictionary<string, StationInstance> _stations = new Dictionary<string, StationInstance>();
        private readonly OpenSignal<StationWindowManager, object> _window;

        public StationManager(OpenStation openStation, WindowsController windows)
        {
            _window = windows.Window<StationWindowManager, object>();
            openStation.Listen(OnOpenStation);
        }

        public StationInstance Current { get; private set; }

        private void OnOpenStation(UIStationComponent station)
        {
            if (!_stations.TryGetValue(station.Station, out StationInstance instance))
            {
                _stations[station.Station] = instance = new StationInstance(station.Station, new Storage(CHEST_SIZE), LOCKED_CELLS);
            }

            // Current is set before Fire, so anything reading Current while the window opens sees
            // this station.
            Current = instance;
            _window.Fire(null);
        }
    }
}
