using System;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;

namespace Acme.Gui.Signals
{
    /// <summary>
    /// Opens a window with an argument, which a manager that is IOpen&lt;TArg&gt; receives before it shows.
    /// </summary>
    public class OpenSignal<TManager, TArg> where TManager : AbstractWindowManager
    {
        private readonly WindowsController _windows;
        private readonly Func<TManager> _manager;

        public OpenSignal(WindowsController windows, Func<TManager> manager)
        {
            _windows = windows;
            _manager = manager;
        }

        public void Fire(TArg arg)
        {
            TManager manager = _manager();
            (manager as IOpen<TArg>)?.Open(arg);
            _windows.Open(manager);
        }
    }
}
