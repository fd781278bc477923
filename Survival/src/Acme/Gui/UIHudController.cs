using UnityEngine;

namespace Acme.Gui
{
    /// <summary>
    /// The root of the HUD canvas; pop-ups are placed under it.
    /// </summary>
    public class UIHudController : MonoBehaviour
    {
    }
}
