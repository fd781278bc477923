/*
 * Holds island decoration prefabs keyed by string uid and a pool of grass prefabs. Get returns the
 * prefab for a uid and falls back to the first entry. GetRandomGrass picks one grass prefab
 * uniformly at random.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DefaultNamespace.Survival.Islands
{
    [CreateAssetMenu(menuName = "Settings/IslandTrash", fileName = "IslandTrash")]
    public class TrashPrefabs : ScriptableObject
    {
        [SerializeField] List<UITrash> Prefabs;

        [SerializeField] private List<GameObject> Grass;
        
        public GameObject Get(string uid)
        {
            try
            {
                // Single throws when no entry matches and also when more than one does. Either
                // case lands in the catch, which logs a setup hint and the exception and returns
                // the first prefab, so the list must not be empty.
                return Prefabs.Single(x => x.Uid.Equals(uid)).Prefab;
            }
            catch(Exception e)
            {
                D.Plain("Добавьте префаб элемента острова " + uid + " в файл Settings/IslandTrasj");
                Debug.LogError(e.Message);
                return Prefabs[0].Prefab;
            }
        }

        public GameObject GetRandomGrass()
        {
            // The integer overload of Random.Range excludes its upper bound, so any index from 0
            // to Count-1 can be chosen.
            int index = UnityEngine.Random.Range(0, Grass.Count);
            return Grass[index];
        }

        [System.Serializable]
        class UITrash
        {
            public string Uid;
            public GameObject Prefab;
        }
    }
}
