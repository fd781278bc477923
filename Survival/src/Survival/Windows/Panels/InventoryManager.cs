/*
 * Presents the belt and backpack storages as one panel. The constructor binds both storages to the
 * view, Attach and Detach move the view under a parent, and Listen and Unlisten connect a shared
 * SelectionManager. Taps from either storage go to the selection together with the storage they
 * came from, and the selection calls back Refresh, which updates the action buttons for the
 * selected cell. Unlisten undoes what Listen registered, so the two calls are meant to be paired.
 */
using Acme.Gui.Interfaces;
using Containers;
using Containers.Models;
using Survival.Controllers;
using Survival.Views.Panels;
using Things;
using Things.Enums;
using Zenject;

namespace Survival.Windows.Panels
{
    /// <summary>
    /// Panel showing the belt and backpack storages, injected by id.
    /// </summary>
    public class InventoryManager : IBackpack, IPanel
    {
        private readonly UIInventoryPanel _view;
        /// <summary>
        /// Holds the storage injected with the "backpack" id.
        /// </summary>
        private readonly IStorage _inventory;
        private readonly IStorage _belt;
        private readonly SelectionManager _selection;

        public InventoryManager(UIInventoryPanel view,
            [Inject(Id = "belt")] IStorage belt,
            [Inject(Id = "backpack")] IStorage inventory, SelectionManager selection)
        {
            _view = view;
            _belt = belt;
            _inventory = inventory;
            _selection = selection;
            
            // Storages are bound once at construction; Attach only refreshes the view.
            _view.SetBelt(_belt);
            _view.SetInventory(_inventory);
        }

        public string Uid => "Inventory";

        public void Attach(UnityEngine.Transform parent)
        {
            _view.Attach(parent);
            _view.Refresh();
        }

        public void Detach()
        {
            _view.Detach();
        }

        public void Listen()
        {
            _selection.Listen(Refresh);
            _selection.Register(_belt);
            _selection.Register(_inventory);
            _view.Listen(OnBelt, OnInventory, _selection.OnDrag);

            // Runs after both storages are registered and the view is wired, so the selection
            // refreshes with both storages known.
            _selection.Refresh();
        }

        public void Unlisten()
        {
            // Removes the same callback that Listen added and unregisters both storages in one
            // call.
            _selection.Unlisten(Refresh);

            _selection.Unregister(_belt, _inventory);

            _view.Unlisten();
        }

        private void OnBelt(int index)
        {
            // Each handler pairs the index with its own storage, so index 2 on the belt and index
            // 2 in the backpack are different selections.
            _selection.OnClick(index, _belt);
        }

        private void OnInventory(int index)
        {
            _selection.OnClick(index, _inventory);
        }

        /// <summary>
        /// Shows the use, split and remove actions for the selected cell; split needs more than one
        /// item.
        /// </summary>
        private void Refresh()
        {
            _view.Refresh();

            Cell selected = _selection.Selected;
            // When nothing is selected, or the selected cell is empty, the view is deselected
            // instead.
            if (selected != null && selected.Thing != null)
            {
                // Only consumables and food can be used.
                _view.SetUse(selected.Thing.Kind == ThingClass.Consumable || 
                             selected.Thing.Kind == ThingClass.Food);
                _view.SetSplit(selected.Quantity > 1);
                _view.SetRemove(selected.Thing.IsDesctructable);
            }
            else
            {
                _view.Deselect();
            }
        }
    }
}
