using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// Fired with the key of a message for the player.
    /// </summary>
    public class EventMessage : Signal<string, EventMessageType, EventMessage>
    {
    }
}
