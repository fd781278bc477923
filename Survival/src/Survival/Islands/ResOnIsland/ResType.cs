/*
 * Kinds of resources on islands, such as trees, stones, ores and water.
 */
namespace Survival.Islands.ResOnIsland
{
    public enum ResType
    {
        Tree,
        Stone,
        Bush,
        Bauxite,
        Copper,
        Iron,
        Plumbum,
        Oil,
        Sulfur,
        Water
    }
}
