using UnityEngine;

namespace Survival.Islands.Data
{
    /// <summary>
    /// The places on an island where resources may stand.
    /// </summary>
    public class EnvironmentModel : MonoBehaviour
    {
        [SerializeField] private Transform[] _places;

        public int GetMaxResOnIslandPlaces()
        {
            return _places.Length;
        }

        public Transform GetPlaceForResOnIsland(int index)
        {
            return _places[index];
        }
    }
}
