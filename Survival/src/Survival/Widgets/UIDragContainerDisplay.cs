/*
 * Initialize builds one cell object per storage cell, and Refresh then copies each cell's item and
 * count into those objects. The cells call back into this display, which passes the index and the
 * storage to the actions set by Listen. Initialize must therefore run before Refresh or any cell
 * event.
 */
using System;
using System.Collections.Generic;
using Containers;
using Containers.Models;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Widgets
{
    /// <summary>
    /// Shows a storage as cells in rows of five, each with the item's icon and count. A tap on a cell or a drop on it
    /// goes to the click action; a drag from a cell goes to the drag action.
    /// </summary>
    public class UIDragContainerDisplay : MonoBehaviour
    {
        private const int ROW = 5;
        private const float CELL_SIZE = 100;

        private readonly List<Transform> _cells = new List<Transform>();
        private IStorage _storage;
        private Action<int, IStorage> _onClick;
        private Action<int, IStorage> _onDrag;
        private UIDragItem _dragItem;

        public void Initialize(IStorage storage)
        {
            _storage = storage;
            // Cells from an earlier storage are destroyed first, so initializing again with a
            // smaller storage leaves no extra cells behind.
            _cells.ForEach(cell => Destroy(cell.gameObject));
            _cells.Clear();
            for (int i = 0; i < storage.Cells.Length; i++)
            {
                var cell = new GameObject("Cell" + i);
                cell.transform.SetParent(transform, false);
                // Cell 7 sits in column 7 % 5 = 2 and row 7 / 5 = 1, which puts it at (200, -100);
                // rows grow downward.
                cell.transform.localPosition = new Vector3(i % ROW * CELL_SIZE, -(i / ROW) * CELL_SIZE, 0);
                cell.AddComponent<Text>();
                UIDragCell drag = cell.AddComponent<UIDragCell>();
                drag.Index = i;
                drag.Display = this;
                // The icon becomes the cell's first child, which is why Refresh reads it with
                // GetChild(0).
                new GameObject("Icon").AddComponent<Image>().transform.SetParent(cell.transform, false);
                _cells.Add(cell.transform);
            }

            Refresh();
        }

        public void Listen(Action<int, IStorage> onClick, Action<int, IStorage> onDrag, UIDragItem dragItem)
        {
            _onClick = onClick;
            _onDrag = onDrag;
            _dragItem = dragItem;
        }

        public void Unlisten()
        {
            _onClick = null;
            // The drag item is kept, so it still shows and hides during drags, but no action is
            // called.
            _onDrag = null;
        }

        public void Refresh()
        {
            // Expects one view per storage cell, as Initialize builds them, so the storage's cell
            // count must stay the same between the two calls.
            for (int i = 0; i < _storage.Cells.Length; i++)
            {
                Cell cell = _storage.Cells[i];
                Transform view = _cells[i];
                view.GetComponent<Text>().text = cell.Thing == null ? "" : cell.Thing.Uid + " x" + cell.Quantity;
                view.GetChild(0).GetComponent<Image>().sprite = cell.Thing?.Icon;
            }
        }

        public void OnCellClick(int index)
        {
            _onClick?.Invoke(index, _storage);
        }

        public void OnCellDrag(int index)
        {
            // Dragging an empty cell shows the drag item with no sprite, and the drag action is
            // still called.
            _dragItem?.Show(_storage.Cells[index].Thing?.Icon);
            _onDrag?.Invoke(index, _storage);
        }

        public void OnCellDragEnd()
        {
            _dragItem?.Hide();
        }
    }
}
