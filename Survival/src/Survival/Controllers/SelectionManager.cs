using System;
using System.Collections.Generic;
using System.Linq;
using Containers;
using Containers.Controllers;
using Containers.Models;
using Zenject;

namespace Survival.Controllers
{
    /// <summary>
    /// The selected cell among the storages shown. A tap selects a cell; a tap on another cell then moves or swaps
    /// the item into it, and a tap on the same cell lets it go. A drag from a cell selects it, and the drop is the
    /// second tap. A selected belt cell is the one in hand.
    /// </summary>
    public class SelectionManager
    {
        private readonly IStorage _belt;
        private readonly StackContainer _hand;
        private readonly List<IStorage> _storages = new List<IStorage>();
        private readonly List<Action> _listeners = new List<Action>();
        private IStorage _storage;
        private int _index;

        public SelectionManager([Inject(Id = "belt")] IStorage belt, StackContainer hand)
        {
            _belt = belt;
            _hand = hand;
        }

        public Cell Selected => _storage?.Cells[_index];

        public void Listen(Action listener)
        {
            _listeners.Add(listener);
        }

        public void Unlisten(Action listener)
        {
            _listeners.Remove(listener);
        }

        public void Register(IStorage storage)
        {
            _storages.Add(storage);
        }

        public void Unregister(params IStorage[] storages)
        {
            _storages.RemoveAll(storages.Contains);
            if (storages.Contains(_storage))
            {
                _storage = null;
            }
        }

        public void Refresh()
        {
            _listeners.ToList().ForEach(listener => listener());
        }

        public void OnClick(int index, IStorage storage)
        {
            if (!_storages.Contains(storage))
            {
                return;
            }

            if (_storage == null)
            {
                Select(index, storage);
            }
            else
            {
                storage.Cells[index].Swap(_storage.Cells[_index]);
                _storage = null;
            }

            Refresh();
        }

        public void OnDrag(int index, IStorage storage)
        {
            if (_storages.Contains(storage))
            {
                Select(index, storage);
                Refresh();
            }
        }

        private void Select(int index, IStorage storage)
        {
            _storage = storage;
            _index = index;
            if (storage == _belt)
            {
                _hand.Select(index);
            }
        }
    }
}
