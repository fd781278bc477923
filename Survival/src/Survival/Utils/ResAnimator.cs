using UnityEngine;

namespace Survival.Utils
{
    /// <summary>
    /// Shakes a resource when it is used up.
    /// </summary>
    public class ResAnimator : MonoBehaviour
    {
        [SerializeField] private Animator _animator;

        public void Show()
        {
            _animator.SetTrigger("Show");
        }
    }
}
