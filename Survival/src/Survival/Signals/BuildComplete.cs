/*
 * A Zenject signal that carries one string argument.
 */
using Zenject;

namespace Survival.Signals
{
    public class BuildComplete : Signal<string, BuildComplete>
    {
        
    }
}
