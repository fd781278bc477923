/*
 * Serializable resources of one island, keyed by its IslandIndex string, plus ShowItems strings.
 */
using System;
using System.Collections.Generic;

namespace Survival.Islands.ResOnIsland
{
    [Serializable]
    public class ResOnIslandModel
    {
        public string IslandIndex;
        public List<Res> Resources;
        public List<string> ShowItems;
    }
}
