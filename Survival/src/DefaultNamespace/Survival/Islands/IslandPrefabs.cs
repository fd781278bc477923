/*
 * Inspector-configured lookup table keyed by island type; each entry holds an island prefab, a
 * picture name and a map icon. Callers ask by type for the prefab, for the EnvironmentModel inside
 * it, for the icon, or for the picture. A missing type gives null for the prefab, model and icon,
 * and the default name for the picture. A separate Items asset turns lists of trophy uids into
 * Item objects.
 */
using System.Collections.Generic;
using System.Linq;
using Survival.Islands.Data;
using Things.Models;
using UnityEngine;

namespace DefaultNamespace.Survival.Islands
{
    [CreateAssetMenu(menuName = "Enemy/Islands", fileName = "Islands")]
    public class IslandPrefabs : ScriptableObject
    {
        [SerializeField] private Items _items;
        [SerializeField] private IslandPrefab[] _prefabs;

        /// <summary>
        /// Builds on GetPrefab, then searches the prefab's children for the model. Both misses log
        /// an error and return null, so callers must handle null.
        /// </summary>
        public EnvironmentModel GetEnvironmentModel(IslandTypes type)
        {
            IslandGameObject prefab = GetPrefab(type);
            if (prefab == null)
            {
                Debug.LogError("[IslandPrefabs] can't find prefab for type = " + type);
                return null;
            }

            EnvironmentModel model = prefab.GetComponentInChildren<EnvironmentModel>();
            if (model == null)
            {
                Debug.LogError("[IslandPrefabs] can't find EnvironmentModel in prefab = " + prefab.name);
                return null;
            }

            return model;
        }
        
        public IslandGameObject GetPrefab(IslandTypes type)
        {
            // SingleOrDefault throws if two entries share a type, so each IslandTypes value may
            // appear at most once in the array.
            IslandPrefab island = _prefabs.SingleOrDefault(x => x.Type == type);
            return island != null ? island.Prefab : null;
        }
        
        /// <summary>
        /// The result has one slot per trophy, in the same order. A null or empty uid is looked up
        /// as "Nothing", so blank trophies still produce an item, for example ["Axe", ""] →
        /// [Get("Axe"), Get("Nothing")].
        /// </summary>
        public Item[] GetItems(List<string> trophies)
        {
            Item[] items = new Item[trophies.Count];
            for (int i = 0; i < items.Length; i++)
            {
                string uid = trophies[i];
                if (string.IsNullOrEmpty(uid))
                {
                    uid = "Nothing";
                }
                items[i] = _items.Get(uid);
            }
            return items;
        }
        
        public Sprite GetMapIcon(IslandTypes type)
        {
            IslandPrefab island = _prefabs.SingleOrDefault(x => x.Type == type);
            return island != null ? island.MapIcon : null;
        }

        public string GetPicture(IslandTypes type)
        {
            IslandPrefab island = _prefabs.SingleOrDefault(x => x.Type == type);
            if (island == null || string.IsNullOrEmpty(island.Picture))
            {
                // A fixed default name is used both when the type has no entry and when its
                // Picture field is blank.
                return "otmel";
            }

            return island.Picture;
        }


        [System.Serializable]
        public class IslandPrefab
        {
            public IslandTypes Type;
            public IslandGameObject Prefab;
            public string Picture;
            public Sprite MapIcon;
        }
    }
}
