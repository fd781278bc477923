using UnityEngine;

namespace Acme.Gui.Abstractions
{
    /// <summary>
    /// A panel that a window shows inside itself.
    /// </summary>
    public abstract class AbstractPanel : MonoBehaviour
    {
        public void Attach(Transform parent)
        {
            transform.SetParent(parent, false);
            gameObject.SetActive(true);
        }

        public void Detach()
        {
            gameObject.SetActive(false);
        }

        public virtual void Unlisten()
        {
        }
    }
}
