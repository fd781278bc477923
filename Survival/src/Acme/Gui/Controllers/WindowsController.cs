using System.Collections.Generic;
using Acme.Gui.Abstractions;
using Acme.Gui.Signals;
using Zenject;

namespace Acme.Gui.Controllers
{
    /// <summary>
    /// Keeps the stack of open windows. The first one opened (the HUD) stays at the bottom: OnBack closes the top
    /// window but never that one.
    /// </summary>
    public class WindowsController
    {
        private readonly DiContainer _container;
        private readonly List<AbstractWindowManager> _open = new List<AbstractWindowManager>();

        public WindowsController(DiContainer container, OnBack onBack)
        {
            _container = container;
            onBack.Listen(OnBack);
        }

        /// <summary>
        /// The manager is resolved when the signal fires, so windows may depend on each other.
        /// </summary>
        public OpenSignal<TManager, TArg> Window<TManager, TArg>() where TManager : AbstractWindowManager
        {
            return new OpenSignal<TManager, TArg>(this, () => _container.Resolve<TManager>());
        }

        public void Open(AbstractWindowManager window)
        {
            window.Listen();
            window.Show();
            _open.Remove(window);
            _open.Add(window);
        }

        public int OpenWindows()
        {
            return _open.Count;
        }

        private void OnBack()
        {
            if (_open.Count < 2)
            {
                return;
            }

            AbstractWindowManager top = _open[_open.Count - 1];
            _open.Remove(top);
            top.Hide();
        }
    }
}
