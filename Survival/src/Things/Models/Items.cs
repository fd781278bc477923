using System.Collections.Generic;
using UnityEngine;

namespace Things.Models
{
    [CreateAssetMenu(menuName = "Things/Items", fileName = "Items")]
    public class Items : ScriptableObject
    {
        public List<Item> List;

        /// <summary>
        /// Null when no item has the uid.
        /// </summary>
        public Item Get(string uid)
        {
            return List.Find(x => x.Uid.Uid == uid);
        }
    }
}
