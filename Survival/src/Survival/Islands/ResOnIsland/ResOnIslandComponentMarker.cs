using UnityEngine;

namespace Survival.Islands.ResOnIsland
{
    /// <summary>
    /// Marks a scene object that can be gathered as a resource of this type.
    /// </summary>
    public class ResOnIslandComponentMarker : MonoBehaviour
    {
        public ResType Type;
    }
}
