using Things.Models;

namespace Containers.Models
{
    /// <summary>
    /// One slot of a storage, holding a stack of one item. An item with durability wears by use: each piece of
    /// the stack lasts Durability uses.
    /// </summary>
    public class Cell
    {
        public Item Thing { get; private set; }
        public int Quantity { get; private set; }
        public int Durability { get; private set; }

        public void Put(Item thing, int quantity)
        {
            if (Thing == null)
            {
                Thing = thing;
                Durability = thing.Durability;
            }

            Quantity += quantity;
        }

        public void UseItem(int amount)
        {
            if (Thing == null)
            {
                return;
            }

            if (Thing.Durability > 0)
            {
                Durability -= amount;
                if (Durability > 0)
                {
                    return;
                }

                Durability = Thing.Durability;
                amount = 1;
            }

            Quantity -= amount;
            if (Quantity <= 0)
            {
                Thing = null;
                Quantity = 0;
                Durability = 0;
            }
        }

        public void Swap(Cell other)
        {
            (Thing, other.Thing) = (other.Thing, Thing);
            (Quantity, other.Quantity) = (other.Quantity, Quantity);
            (Durability, other.Durability) = (other.Durability, Durability);
        }
    }
}
