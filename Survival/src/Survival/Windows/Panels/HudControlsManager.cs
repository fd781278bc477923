using System.Collections.Generic;
using Acme.Gui;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using Survival.GlobalMap.MapView.MapWindowInterface;
using Survival.Signals;
using Zenject;

namespace Survival.Windows.Panels
{
    /// <summary>
    /// The HUD, opened at the start as the bottom window. Each frame it offers the actual activity with the
    /// highest priority, which the use button acts with; the map button opens the world map.
    /// </summary>
    public class HudControlsManager : AbstractWindowManager, IInitializable, ITickable
    {
        private readonly UIHudInterface _view;
        private readonly WindowsController _windows;
        private readonly List<IActivity> _activities;
        private readonly LocalizationManager _localization;
        private readonly OpenSignal<MapWindowInterfaceManager, object> _map;
        private IActivity _actual;

        public HudControlsManager(UIHudInterface view, WindowsController windows, List<IActivity> activities,
            LocalizationManager localization, EventMessage eventMessage) : base(view)
        {
            _view = view;
            _windows = windows;
            _activities = activities;
            _localization = localization;
            _map = windows.Window<MapWindowInterfaceManager, object>();
            eventMessage.Listen(OnMessage);
        }

        public void Initialize()
        {
            _windows.Open(this);
        }

        public override void Listen()
        {
            _view.Listen(() => _map.Fire(null), OnUse);
        }

        public void Tick()
        {
            ScreenState state = _windows.OpenWindows() > 1 ? ScreenState.WINDOW : ScreenState.NOTHING;
            IActivity actual = null;
            foreach (IActivity activity in _activities)
            {
                if (activity.IsActual(state) && (actual == null || activity.Priority > actual.Priority))
                {
                    actual = activity;
                }
            }

            if (actual != _actual && _actual is IActivityLerp lerp)
            {
                lerp.NotActual();
            }

            _actual = actual;
            _actual.Check();
            _view.SetActivity(_actual.Icon);
        }

        /// <summary>
        /// Crafting is not part of this program: the player is told which station to craft.
        /// </summary>
        public void OnCrafting(string station)
        {
            _view.ShowMessage(_localization.Get("Crafting", station));
        }

        private void OnUse()
        {
            _actual?.Act();
        }

        private void OnMessage(string key, EventMessageType type)
        {
            _view.ShowMessage(_localization.Get("Messages", key));
        }
    }
}
