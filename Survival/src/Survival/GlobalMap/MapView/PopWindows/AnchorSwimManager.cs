/*
 * Fills an anchor's pop-up from the map data and, on OK, makes that anchor the current one. Open
 * must run before OK is pressed, since it stores the index that OnOk later passes to the global
 * map. Both the back button and OK end by firing the same back signal.
 */
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using Survival.GlobalMap.MapView.PopWindows.DefaultNamespace.Survival.Islands.View.Windows.View;

namespace Survival.GlobalMap.MapView.PopWindows
{
    /// <summary>
    /// The pop-up of an anchor: its name, sailing time and costs; OK moves the raft's anchor there.
    /// </summary>
    public class AnchorSwimManager : AbstractWindowManager, IOpen<int>, IPopUp
    {
        private readonly AnchorSwimWindow _view;
        private readonly OnBack _onBack;
        private readonly GlobalMapData _data;
        private readonly GlobalMapManager _globalMap;
        private readonly LocalizationManager _localization;
        /// <summary>
        /// Index into GlobalMapData.Anchors, set by Open; it stays 0 until the first Open.
        /// </summary>
        private int _anchor;

        public AnchorSwimManager(AnchorSwimWindow view, OnBack onBack, GlobalMapData data, GlobalMapManager globalMap,
            LocalizationManager localization) : base(view)
        {
            _view = view;
            _onBack = onBack;
            _data = data;
            _globalMap = globalMap;
            _localization = localization;
        }

        public void Open(int anchor)
        {
            _anchor = anchor;
            Anchor data = _data.Anchors[anchor];
            // Both texts come from the Anchors table: the anchor's own name key and the shared
            // "Sail" label.
            _view.SetDescriptions(_localization.Get("Anchors", data.Name), _localization.Get("Anchors", "Sail"));
            _view.SetTime(data.Seconds);
            _view.SetCost(data.Food, data.Water);
        }

        public override void Listen()
        {
            _view.Listen(_onBack.Fire, OnOk);
        }

        private void OnOk()
        {
            // The anchor is set first, and only then is back fired, the same action the view's
            // back button uses.
            _globalMap.SetCurrentAnchor(_anchor);
            _onBack.Fire();
        }
    }
}
