/*
 * On Show, attaches every panel to the window's own transform and starts it listening. On Hide, it
 * stops each panel listening and detaches it before the base hides the window. Each tick it steps
 * the panels that are also IStepable and not paused, whether or not the window is shown.
 */
using System.Collections.Generic;
using System.Linq;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Spreadsheets.Stepables;
using Survival.Views;
using Zenject;

namespace Survival.Windows
{
    /// <summary>
    /// The window of a station: it shows the panels inside itself and steps those that are not paused.
    /// </summary>
    public class StationWindowManager : AbstractWindowManager, ITickable
    {
        private readonly UIStationWindow _view;
        private readonly OnBack _onBack;
        private readonly List<IPanel> _panels;

        public StationWindowManager(UIStationWindow view, OnBack onBack, List<IPanel> panels) : base(view)
        {
            _view = view;
            _onBack = onBack;
            _panels = panels;
        }

        public override void Listen()
        {
            _view.Listen(_onBack.Fire);
        }

        public override void Show()
        {
            base.Show();
            foreach (IPanel panel in _panels)
            {
                panel.Attach(_view.transform);
                panel.Listen();
            }
        }

        public override void Hide()
        {
            foreach (IPanel panel in _panels)
            {
                panel.Unlisten();
                panel.Detach();
            }

            base.Hide();
        }

        public void Tick()
        {
            // Panels that are not IStepable are skipped. IsPaused is read on every tick, so
            // pausing a panel stops its steps from the next tick.
            foreach (IStepable panel in _panels.OfType<IStepable>().Where(p => !p.IsPaused))
            {
                panel.Step();
            }
        }
    }
}
