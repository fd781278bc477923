using Acme.Gui;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Zenject;

namespace Survival.Windows.Panels
{
    /// <summary>
    /// The HUD, opened at the start as the bottom window.
    /// </summary>
    public class HudControlsManager : AbstractWindowManager, IInitializable
    {
        private readonly UIHudInterface _view;
        private readonly WindowsController _windows;

        public HudControlsManager(UIHudInterface view, WindowsController windows) : base(view)
        {
            _view = view;
            _windows = windows;
        }

        public void Initialize()
        {
            _windows.Open(this);
        }

        public override void Listen()
        {
        }
    }
}
