using System;
using Zenject;

namespace Dublons.Signals
{
    public class DublonSignals
    {
        public DublonSignals(DublonSubtract dublonSubtract)
        {
            DublonSubtract = dublonSubtract;
        }

        public DublonSubtract DublonSubtract { get; }
    }

    /// <summary>
    /// Takes a number of coins: the first action runs when there were enough, the second when there were not.
    /// </summary>
    public class DublonSubtract : Signal<int, Action, Action, DublonSubtract>
    {
    }
}
