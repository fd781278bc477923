using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Survival.GlobalMap.MapView.MapGenerator
{
    /// <summary>
    /// The layout of the map: the bounds of its islands and anchors, and where the raft is on it.
    /// </summary>
    public class MapIslandGenerator : MonoBehaviour
    {
        public Transform FirstLocationCameraPostion;

        [Inject] private GlobalMapData _data;
        [Inject] private GlobalMapManager _globalMap;

        private IEnumerable<Vector3> Points => _data.Islands.Select(i => i.MapPosition).Concat(_data.Anchors.Select(a => a.MapPosition));

        public Vector3 MinCoords()
        {
            return new Vector3(Points.Min(p => p.x), Points.Min(p => p.y), 0);
        }

        public Vector3 MaxCoords()
        {
            return new Vector3(Points.Max(p => p.x), Points.Max(p => p.y), 0);
        }

        public Vector3 GetPlayerPosition()
        {
            return _globalMap.GetCurrentAnchor().MapPosition;
        }
    }
}
