using Acme.Gui.Abstractions;

namespace Acme.Gui
{
    /// <summary>
    /// The HUD window: the controls shown over the world.
    /// </summary>
    public class UIHudInterface : AbstractWindowPrefab
    {
    }
}
