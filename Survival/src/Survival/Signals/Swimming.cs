using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// Fired with true when the player starts sailing and with false on arrival.
    /// </summary>
    public class Swimming : Signal<bool, Swimming>
    {
    }
}
