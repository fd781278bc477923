/*
 * What a tool is used as: none, pickaxe or spear.
 */
namespace Things.Enums
{
    public enum ThingUse
    {
        None,
        PickAxe,
        Spear
    }
}
