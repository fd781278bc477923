using UnityEngine;

namespace Survival.Views
{
    /// <summary>
    /// Switches a resource to its exhausted look.
    /// </summary>
    public class ResChangerView : MonoBehaviour
    {
        [SerializeField] private GameObject _full;
        [SerializeField] private GameObject _exhausted;

        public void Act()
        {
            _full.SetActive(false);
            _exhausted.SetActive(true);
        }
    }
}
