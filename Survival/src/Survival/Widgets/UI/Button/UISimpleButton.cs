/*
 * Calls one stored action on each pointer click. Listen replaces that action rather than adding to
 * it, and after Unlisten, clicks do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Survival.Widgets.UI.Button
{
    public class UISimpleButton : MonoBehaviour, IPointerClickHandler
    {
        private Action _onClick;

        public void Listen(Action onClick)
        {
            _onClick = onClick;
        }

        public void Unlisten()
        {
            _onClick = null;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            _onClick?.Invoke();
        }
    }
}
