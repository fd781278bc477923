using System;
using System.Collections.Generic;
using UnityEngine;

namespace IslandCheckConditions
{
    /// <summary>
    /// The items that an island requires in the inventory before the player may sail there.
    /// </summary>
    [CreateAssetMenu(menuName = "Islands/IslandRequired", fileName = "IslandRequired")]
    public class IslandRequired : ScriptableObject
    {
        public List<IslandRequiredModel> Islands;

        /// <summary>
        /// Null for an island that requires nothing.
        /// </summary>
        public IslandRequiredModel Get(string island)
        {
            return Islands.Find(x => x.Island == island);
        }
    }

    [Serializable]
    public class IslandRequiredModel
    {
        public string Island;
        public List<RequiredItem> Items;
    }

    [Serializable]
    public class RequiredItem
    {
        public string Uid;
        public int Count;
    }

    public class DataForRequirementWindow
    {
        public IslandRequiredModel Requirements;
        public IslandModel Model;
    }
}
