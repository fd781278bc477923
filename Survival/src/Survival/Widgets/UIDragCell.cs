using UnityEngine;
using UnityEngine.EventSystems;

namespace Survival.Widgets
{
    /// <summary>
    /// One cell of a container display: it reports taps, drags from it and drops on it to the display.
    /// </summary>
    public class UIDragCell : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IEndDragHandler, IDropHandler
    {
        public int Index;
        public UIDragContainerDisplay Display;

        public void OnPointerClick(PointerEventData eventData)
        {
            Display.OnCellClick(Index);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            Display.OnCellDrag(Index);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            Display.OnCellDragEnd();
        }

        public void OnDrop(PointerEventData eventData)
        {
            Display.OnCellClick(Index);
        }
    }
}
