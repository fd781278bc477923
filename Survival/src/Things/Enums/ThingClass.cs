/*
 * Broad kinds of item: resource, tool, consumable or food.
 */
namespace Things.Enums
{
    public enum ThingClass
    {
        Resource,
        Tool,
        Consumable,
        Food
    }
}
