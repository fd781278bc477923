using UnityEngine;

namespace Survival.Views
{
    /// <summary>
    /// Marks the player's body; MovementController moves it.
    /// </summary>
    public class Movement : MonoBehaviour
    {
    }
}
