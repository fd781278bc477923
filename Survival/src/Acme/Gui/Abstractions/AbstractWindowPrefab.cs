using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Acme.Gui.Abstractions
{
    /// <summary>
    /// The view of a window; a tap on the window's own background runs the action given to ListenClose.
    /// </summary>
    public abstract class AbstractWindowPrefab : MonoBehaviour, IPointerClickHandler
    {
        private Action _onClose;

        protected void ListenClose(Action onClose)
        {
            _onClose = onClose;
        }

        public virtual void Unlisten()
        {
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            _onClose?.Invoke();
        }
    }
}
