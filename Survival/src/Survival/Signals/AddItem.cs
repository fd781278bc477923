using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// Fired with an item uid and a quantity that the player gets.
    /// </summary>
    public class AddItem : Signal<string, int, AddItem>
    {
    }
}
