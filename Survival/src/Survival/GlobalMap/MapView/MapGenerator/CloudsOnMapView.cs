/*
 * Owns the map's cloud regions and routes clicks from them. Listen hooks only the regions whose
 * uid appears in the supplied list, so only those clouds become clickable. Unlisten unhooks every
 * region. Each region is found by its uid through a linear search.
 */
using System;
using System.Collections.Generic;
using Survival.GlobalMap.MapView.Other;
using UnityEngine;

namespace Survival.GlobalMap.MapView.MapGenerator
{
    public class CloudsOnMapView : MonoBehaviour
    {
        [SerializeField] private MapCloud[] _regions;

        public void Listen(Action<int> onCloudClick, List<int> availableForDiscover)
        {
            for (int i = 0; i < availableForDiscover.Count; i++)
            {
                int index = GetIndex(availableForDiscover[i]);
                // Uids with no matching region are skipped rather than treated as errors.
                if (index == -1)
                {
                    continue;
                }

                _regions[index].Listen(onCloudClick);
            }
        }

        public void SetVisible(int region, bool visible)
        {
            int index = GetIndex(region);
            if (index < 0 || index >= _regions.Length)
            {
                return;
            }
            
            // The logic is inverted: making a region visible deactivates its cloud, and hiding a
            // region activates it.
            _regions[index].gameObject.SetActive(!visible);
        }

        private int GetIndex(int region)
        {
            for (int i = 0; i < _regions.Length; i++)
            {
                if (_regions[i].RegiounUid == region)
                {
                    return i;
                }
            }

            // -1 means no region has this uid; SetVisible's range check and Listen's skip both
            // rely on it.
            return -1;
        }

        public int GetMaxRegions()
        {
            return _regions.Length;
        }

        public void Unlisten()
        {
            for (int i = 0; i < _regions.Length; i++)
            {
                _regions[i].Unlisten();
            }
        }
    }
}
