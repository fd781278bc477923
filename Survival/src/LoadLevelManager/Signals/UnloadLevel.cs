/*
 * Zenject signal with no payload, named for unloading a level.
 */
using Zenject;

namespace LoadLevelManager.Signals
{
    public class UnloadLevel : Signal<UnloadLevel>
    {
    }
}
