using Zenject;

namespace Installers
{
    /// <summary>
    /// Fired with the id of a game timer that has run out or has been cut short.
    /// </summary>
    public class EndGameTimer : Signal<int, EndGameTimer>
    {
    }
}
