using System.Linq;
using Containers.Models;
using Survival.Signals;
using Things.Models;
using Zenject;

namespace Containers.Controllers
{
    /// <summary>
    /// The belt and the backpack: a new item goes onto a cell with the same item, else into the first empty belt
    /// cell, then backpack cell. The selected belt cell is the one in hand.
    /// </summary>
    public class StackContainer
    {
        private readonly IStorage _belt;
        private readonly IStorage _backpack;
        private readonly Items _items;
        private int _selected;

        public StackContainer([Inject(Id = "belt")] IStorage belt, [Inject(Id = "backpack")] IStorage backpack, Items items, AddItem addItem)
        {
            _belt = belt;
            _backpack = backpack;
            _items = items;
            addItem.Listen(OnAddItem);
        }

        public Cell Selected()
        {
            return _belt.Cells[_selected];
        }

        public void Select(int index)
        {
            _selected = index;
        }

        public int Count(string uid)
        {
            return _belt.Cells.Concat(_backpack.Cells).Where(c => c.Thing != null && c.Thing.Uid.Uid == uid).Sum(c => c.Quantity);
        }

        private void OnAddItem(string uid, int quantity)
        {
            Item item = _items.Get(uid);
            Cell[] cells = _belt.Cells.Concat(_backpack.Cells).ToArray();
            Cell cell = cells.FirstOrDefault(c => c.Thing == item) ?? cells.FirstOrDefault(c => c.Thing == null);
            cell?.Put(item, quantity);
        }
    }
}
