using Survival.Islands.Data;
using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// Fired with true and the island when the player sets sail for it, and with false on arrival.
    /// </summary>
    public class PlayerOnIsland : Signal<bool, Index, PlayerOnIsland>
    {
    }
}
