using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Survival.Widgets.UI.Controll
{
    /// <summary>
    /// Reports each drag over it as its x and y movement in screen points.
    /// </summary>
    public class UITouchpad : MonoBehaviour, IDragHandler
    {
        private Action<float> _onMoveX;
        private Action<float> _onMoveY;

        public void Listen(Action<float> onMoveX, Action<float> onMoveY)
        {
            _onMoveX = onMoveX;
            _onMoveY = onMoveY;
        }

        public void Unlisten()
        {
            _onMoveX = null;
            _onMoveY = null;
        }

        public void OnDrag(PointerEventData eventData)
        {
            _onMoveX?.Invoke(eventData.delta.x);
            _onMoveY?.Invoke(eventData.delta.y);
        }
    }
}
