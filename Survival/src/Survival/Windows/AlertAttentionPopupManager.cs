/*
 * Opens the alert pop-up with text looked up by key in the Alerts table, and both of its buttons
 * fire the back signal. Show sets the pop-up's transform before the base class shows the view.
 */
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using DefaultNamespace.Survival.Islands.View.Windows.View;

namespace Survival.Windows
{
    /// <summary>
    /// A pop-up with the localized alert for a key; close and OK both go back.
    /// </summary>
    public class AlertAttentionPopupManager : AbstractWindowManager, IOpen<string>, IPopUp
    {
        private readonly NoBoatWindow _view;
        private readonly OnBack _onBack;
        private readonly LocalizationManager _localization;

        public AlertAttentionPopupManager(NoBoatWindow view, OnBack onBack, LocalizationManager localization) : base(view)
        {
            _view = view;
            _onBack = onBack;
            _localization = localization;
        }

        public void Open(string key)
        {
            _view.SetTextDescription(_localization.Get("Alerts", key));
        }

        public override void Listen()
        {
            _view.Listen(_onBack.Fire, _onBack.Fire);
        }

        public override void Show()
        {
            // This runs before base.Show, so the view is placed as a pop-up before it appears.
            _view.SetPopupTransofrm();
            base.Show();
        }
    }
}
