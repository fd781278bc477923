using UnityEngine;

namespace Survival.Components
{
    /// <summary>
    /// A crafting station standing in the world.
    /// </summary>
    public class UIStationComponent : MonoBehaviour
    {
        public string Station;
    }
}
