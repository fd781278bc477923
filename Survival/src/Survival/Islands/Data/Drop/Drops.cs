/*
 * Downloadable asset holding drop settings per archipelago. Get returns the entry for an
 * archipelago number, and Clear empties the list.
 */
using System.Collections.Generic;
using Survival.Models;
using UnityEngine;
using UnityEngine.Serialization;

namespace Survival.Islands.Data.Drop
{
    [CreateAssetMenu(menuName = "Islands/Drops", fileName = "Drops")]
    public  class Drops : DownloadableScriptableObject
    {
        [FormerlySerializedAs("_drops")] [SerializeField] private List<DropsModel> _drops;


        public DropsModel Get(int archipelago)
        {
            DropsModel model = _drops.Find((a) => a.Archipelago == archipelago);
            if (model == null)
            {
                Debug.LogError("[Drops] Get model is null");
                // A missing archipelago logs an error and falls back to the first entry, so the
                // list must not be empty.
                return _drops[0];
            }
            
            return model;
        }

        /// <summary>
        /// Empties the list, so any later Get finds no entry and falls back to the first element.
        /// </summary>
        public override void Clear()
        {
            _drops.Clear();
        }
    }
}
