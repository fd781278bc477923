/*
 * Fills the map view from GlobalMapData. Listen wires the clicks and sets each region's cloud,
 * Show activates the view, and OnClose unhooks the view's listeners before hiding it.
 */
using System.Linq;
using Survival.Islands.Data;

namespace Survival.GlobalMap.MapView.MapWindowView
{
    /// <summary>
    /// Shows the map: revealed regions lose their cloud, the others can be clicked, and so can islands and anchors.
    /// </summary>
    public class MapWindowManager
    {
        private readonly MapWindowView _view;
        private readonly GlobalMapData _data;

        public MapWindowManager(MapWindowView view, GlobalMapData data)
        {
            _view = view;
            _data = data;
        }

        public void Listen(System.Action<int> onCloudClick, System.Action<Index> onIslandClick, System.Action<int> onAnchorClick)
        {
            // Only undiscovered region uids are clickable. The island callback gives a position in
            // data.Islands, which is turned into that island's Index.
            _view.Listen(onCloudClick, _data.Regions.Where(r => !r.Discovered).Select(r => r.Uid).ToList(),
                island => onIslandClick(_data.Islands[island].Index), onAnchorClick);
            foreach (Region region in _data.Regions)
            {
                _view.SetVisible(region.Uid, region.Discovered);
            }
        }

        public void Show()
        {
            _view.gameObject.SetActive(true);
        }

        public void OnClose()
        {
            _view.Unlisten();
            _view.gameObject.SetActive(false);
        }
    }
}
