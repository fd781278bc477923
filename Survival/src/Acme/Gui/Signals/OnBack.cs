/*
 * Zenject signal with no payload, named for going back.
 */
using Zenject;

namespace Acme.Gui.Signals
{
    public class OnBack : Signal<OnBack>
    {
    }
}
