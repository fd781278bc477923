using System;
using System.Collections.Generic;
using UnityEngine;

namespace Survival.GlobalMap
{
    /// <summary>
    /// The world map: its islands, the anchors where the raft can lie, and the regions under clouds.
    /// </summary>
    [CreateAssetMenu(menuName = "Map/GlobalMap", fileName = "GlobalMap")]
    public class GlobalMapData : ScriptableObject
    {
        public List<IslandModel> Islands;
        public List<Anchor> Anchors;
        public List<Region> Regions;
    }

    [Serializable]
    public class Anchor
    {
        public string Name;
        public int Start;
        public int Food;
        public int Water;
        public int Seconds;
        public Vector3 MapPosition;
    }

    [Serializable]
    public class Region
    {
        public int Uid;
        public bool Discovered;
    }
}
