/*
 * Maps each resource type to the prefab spawned for it, configured in the inspector. An unknown
 * type logs an error and falls back to the first entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Survival.Islands.ResOnIsland
{
    [CreateAssetMenu(menuName = "Islands/ResOnIslandPrefabs", fileName = "ResOnIslandPrefabs")]
    public class ResOnIslandPrefabs : ScriptableObject
    {
        [SerializeField] private List<ResOnIslandPrefab> _resPrefabs;

        public GameObject GetPrefab(ResType type)
        {
            ResOnIslandPrefab prefab = _resPrefabs.Find((x) => x.Type == type);
            if (prefab == null)
            {
                Debug.LogError("Не найден префаб для ресурса " + type);
                // Falls back to the first prefab, so the list needs at least one entry.
                return _resPrefabs[0].Res;
            }
            return prefab.Res;
        }

        [System.Serializable]
        public class ResOnIslandPrefab
        {
            public ResType Type;
            public GameObject Res;
        }
    }
}
