using UnityEngine;

namespace Survival.Widgets.UI.Button
{
    /// <summary>
    /// A button that can be highlighted to draw the eye.
    /// </summary>
    public class UISelectorButton : UISimpleButton
    {
        [SerializeField] private GameObject _selection;

        public void ShowSelect(bool show)
        {
            _selection.SetActive(show);
        }
    }
}
