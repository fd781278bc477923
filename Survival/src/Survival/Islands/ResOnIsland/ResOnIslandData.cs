/*
 * Defines harvestable resource nodes and the per-island data that lists them. Res draws a weighted
 * random drop with a random quantity. ResOnIslandData looks up an island by its string index and
 * returns its resource types, its full Res entries, or the item uids to show in a window. A
 * missing island logs an error. It then yields an empty list, or a fixed fallback list for the
 * window items.
 */
using System.Collections.Generic;
using Survival.Islands.Data;
using Survival.Models;
using Survival.Models.DropContainers;
using UnityEngine;
using UnityEngine.Serialization;

namespace Survival.Islands.ResOnIsland
{
    [System.Serializable]
    public class Res
    {
        /// <summary>
        /// Configured per node: the resource type, hit count, total amount, tool name and weighted
        /// drop table.
        /// </summary>
        public ResType Type;
        public int HitsForTake;
        public int SummaryResForTake;
        public string Tools;
        public List<DropsInRes> Drops;

        public ItemWithQuantity GetRandomRes()
        {
            // Weighted choice: the weights are summed and a value from 0 to the sum inclusive is
            // drawn. The code then walks the running total until it reaches that value. With
            // weights 3 and 1 the sum is 4. Draws 0 to 3 pick the first drop and a draw of 4 picks
            // the second.
            int summary = 0;
            foreach (DropsInRes drop in Drops)
            {
                summary += drop.Probality;
            }

            int random = Random.Range(0, summary + 1);
            int value = 0;
            for (int i = 0; i < Drops.Count; i++)
            {
                value += Drops[i].Probality;
                if (value >= random)
                {
                    // The integer Random.Range excludes its upper bound, so adding 1 makes Max
                    // reachable. For example Min 2 and Max 4 give 2, 3 or 4.
                    return new ItemWithQuantity(Drops[i].Item, Random.Range(Drops[i].Min, Drops[i].Max + 1));
                }
            }
            return new ItemWithQuantity(Drops[0].Item, Random.Range(Drops[0].Min, Drops[0].Max + 1));
        }
    }

    [CreateAssetMenu(menuName = "Islands/ResOnIsland", fileName = "ResOnIsland")]
    public class ResOnIslandData : DownloadableScriptableObject
    {
        [FormerlySerializedAs("_res")] [SerializeField] private List<ResOnIslandModel> _res;

        public List<ResType> GetResTypesForIsland(string islandIndex)
        {
            List<ResType> arr = new List<ResType>();
            ResOnIslandModel resOnIslandModel = _res.Find((x) => x.IslandIndex == islandIndex);
            if (resOnIslandModel == null)
            {
                Debug.LogError("Не найдены ресурсы для острова " + islandIndex);
                // A missing island returns an empty list, not null, so callers can iterate without
                // checks.
                return arr;
            }

            
            foreach(Res t in resOnIslandModel.Resources)
            {
                arr.Add(t.Type);
            }
            
            return arr;
        }

        public List<Res> GetResForIsland(string islandIndex)
        {
            ResOnIslandModel resOnIslandModel = _res.Find((x) => x.IslandIndex == islandIndex);
            if (resOnIslandModel == null)
            {
                Debug.LogError("Не найдены ресурсы для острова " + islandIndex);
                return new List<Res>();
            }

            
            return resOnIslandModel.Resources;
        }

        public List<string> GetShowInWindowResForIsland(string islandIndex)
        {
            ResOnIslandModel resOnIslandModel = _res.Find((x) => x.IslandIndex == islandIndex);
            // Also falls back when the island exists but lists no show items, returning four fixed
            // uids.
            if (resOnIslandModel == null || resOnIslandModel.ShowItems == null || resOnIslandModel.ShowItems.Count == 0)
            {
                Debug.LogError("Не найдены ресурсы для острова " + islandIndex);
                List<string> models = new List<string>();
                models.Add("Fern");
                models.Add("Reed");
                models.Add("Copper");
                models.Add("Sulfur");
                return models;
            }

            
            return resOnIslandModel.ShowItems;
        }
    }
}
