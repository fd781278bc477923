/*
 * Binds the belt and backpack container displays to their storages and forwards their cell taps
 * and drags. Tap callbacks get only the cell index, so the caller tells the two containers apart
 * by which callback fires. Drag callbacks keep the storage. Set both storages before Listen or
 * Refresh, because each display builds its cells from its storage.
 */
using System;
using Acme.Gui.Abstractions;
using Containers;
using Survival.Widgets;
using UnityEngine;

namespace Survival.Views.Panels
{
    /// <summary>
    /// The belt and the backpack, with the actions offered for the selected item.
    /// </summary>
    public class UIInventoryPanel : AbstractPanel
    {
        [SerializeField] private UIDragContainerDisplay _belt;
        [SerializeField] private UIDragContainerDisplay _backpack;
        [SerializeField] private GameObject _use;
        [SerializeField] private GameObject _split;
        [SerializeField] private GameObject _remove;

        public void SetBelt(IStorage belt)
        {
            _belt.Initialize(belt);
        }

        public void SetInventory(IStorage backpack)
        {
            _backpack.Initialize(backpack);
        }

        public void Listen(Action<int> onBelt, Action<int> onInventory, Action<int, IStorage> onDrag)
        {
            // The storage argument is dropped for taps. Passing null as the drag item means no
            // icon follows a drag from this panel.
            _belt.Listen((index, storage) => onBelt(index), onDrag, null);
            _backpack.Listen((index, storage) => onInventory(index), onDrag, null);
        }

        public override void Unlisten()
        {
            _belt.Unlisten();
            _backpack.Unlisten();
        }

        public void Refresh()
        {
            _belt.Refresh();
            _backpack.Refresh();
        }

        public void SetUse(bool show)
        {
            _use.SetActive(show);
        }

        public void SetSplit(bool show)
        {
            _split.SetActive(show);
        }

        public void SetRemove(bool show)
        {
            _remove.SetActive(show);
        }

        /// <summary>
        /// Hides all three action buttons at once, for when no item is selected.
        /// </summary>
        public void Deselect()
        {
            SetUse(false);
            SetSplit(false);
            SetRemove(false);
        }
    }
}
