/*
 * Shows an island's requirements as a description, an icon, and a cell per required item.
 * ClearCells empties the list before new cells are created.
 */
using DefaultNamespace.Survival.Islands.Windows.View;
using UnityEngine;
using UnityEngine.UI;

namespace DefaultNamespace.Survival.Islands.View.Windows.View
{
    /// <summary>
    /// The pop-up that lists what an island requires: one cell per item, with its icon, name and count.
    /// </summary>
    public class IslandConditionsView : UIPopupWindow1Button
    {
        [SerializeField] private Text _description;
        [SerializeField] private Image _picture;
        [SerializeField] private Transform _cells;

        public void ClearCells()
        {
            // This goes from last to first. Destroy takes effect at frame end, so old cells stay
            // children until then.
            for (int i = _cells.childCount - 1; i >= 0; i--)
            {
                Destroy(_cells.GetChild(i).gameObject);
            }
        }

        public void SetTextDescription(string text)
        {
            _description.text = text;
        }

        public void SetIcon(string picture)
        {
            // Loads from Resources by path. A missing path gives a null sprite.
            _picture.sprite = Resources.Load<Sprite>(picture);
        }

        public void CreateCell(Sprite icon, string itemName, int count)
        {
            var cell = new GameObject(itemName);
            cell.transform.SetParent(_cells, false);
            // The cell is named after the item, and its text reads, for example, "Wood x3".
            cell.AddComponent<Text>().text = itemName + " x" + count;
            var image = new GameObject("Icon");
            image.transform.SetParent(cell.transform, false);
            image.AddComponent<Image>().sprite = icon;
        }
    }
}
