/*
 * Drives the island requirements popup. Open stores the requirements and island model and fills in
 * the description and picture. Show then clears the cells and builds one cell per required item,
 * with its icon, localized name and count, so Open must come before Show. Both view buttons fire
 * OnBack.
 */
using System.Linq;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using DefaultNamespace.Survival.Islands.View.Windows.View;
using IslandCheckConditions;
using Things.Models;

namespace DefaultNamespace.Survival.Islands.View.Windows.Managers
{
    public class RequestManager : AbstractWindowManager, IOpen<DataForRequirementWindow>, IPopUp
    {
        private readonly IslandConditionsView _view;
        private readonly OnBack _onBack;
        private readonly LocalizationManager _localizationManager;
        private readonly IslandPrefabs _islands;
        private readonly IslandRequired _islandRequired;
        private readonly Items _items;
        private IslandRequiredModel _requirements;
        private IslandModel _model;

        public RequestManager(IslandConditionsView view, OnBack onBack, LocalizationManager localizationManager,
            IslandPrefabs islands, IslandRequired islandRequired, Items items) : base(view)
        {
            _view = view;
            _onBack = onBack;
            _localizationManager = localizationManager;
            _islands = islands;
            _islandRequired = islandRequired;
            _items = items;
        }

        public override void Listen()
        {
            // The view's two callbacks are both OnClose, so each of its buttons simply goes back.
            _view.Listen(OnClose, OnClose);
        }

        private void OnClose()
        {
            _onBack.Fire();
        }

        public override void Show()
        {
            base.Show();
            _view.ClearCells();
            CreateRequestCells();
        }

        public void Open(DataForRequirementWindow value)
        {
            _requirements = value.Requirements;
            _model = value.Model;
            // The description is looked up in the "Islands" localization table, keyed by the
            // model's description.
            _view.SetTextDescription(_localizationManager.Get("Islands", _model.GetDescription()));
            _view.SetIcon(_islands.GetPicture(_model.IslandType));
        }

        private void CreateRequestCells()
        {
            foreach (var requirement in _requirements.Items)
            {
                // Each requirement Uid must match an entry in the item list; otherwise Find
                // returns null and reading Icon throws.
                _view.CreateCell(_items.List.Find(i => requirement.Uid == i.Uid.Uid).Icon, 
                    _localizationManager.Get(requirement.Uid, "Name"), 
                    requirement.Count);
            }
        }
    }
}
