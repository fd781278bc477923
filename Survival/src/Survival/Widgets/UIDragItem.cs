using UnityEngine;
using UnityEngine.UI;

namespace Survival.Widgets
{
    /// <summary>
    /// The icon of the item being dragged.
    /// </summary>
    public class UIDragItem : MonoBehaviour
    {
        [SerializeField] private Image _icon;

        public void Show(Sprite icon)
        {
            _icon.sprite = icon;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
