/*
 * An immutable pair of an item string and a count, both set once by the constructor.
 */
namespace Survival.Models.DropContainers
{
    public class ItemWithQuantity
    {
        public ItemWithQuantity(string item, int quantity)
        {
            Item = item;
            Quantity = quantity;
        }

        public string Item { get; }
        public int Quantity { get; }
    }
}
