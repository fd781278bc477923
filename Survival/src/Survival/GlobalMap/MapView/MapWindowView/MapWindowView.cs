/*
 * Wires the map's clickable parts to callbacks that take an index. The clouds get their own
 * listener together with the list of undiscovered regions. Each island or anchor icon reports its
 * position in its own array, so the order of the serialized arrays must match the map data.
 * Unlisten drops the listeners of all three groups.
 */
using System;
using System.Collections.Generic;
using Survival.GlobalMap.MapView.MapGenerator;
using Survival.GlobalMap.MapView.Other;
using UnityEngine;

namespace Survival.GlobalMap.MapView.MapWindowView
{
    /// <summary>
    /// The map as drawn: its camera, the clouds over the regions, and the island and anchor icons in the order of
    /// the map data.
    /// </summary>
    public class MapWindowView : MonoBehaviour
    {
        [SerializeField] private Camera _camera;
        [SerializeField] private CloudsOnMapView _clouds;
        [SerializeField] private ClickableCloud[] _islands;
        [SerializeField] private ClickableCloud[] _anchors;

        public Camera GetCamera()
        {
            return _camera;
        }

        public void Listen(Action<int> onCloudClick, List<int> undiscovered, Action<int> onIslandClick, Action<int> onAnchorClick)
        {
            _clouds.Listen(onCloudClick, undiscovered);
            Listen(_islands, onIslandClick);
            Listen(_anchors, onAnchorClick);
        }

        public void SetVisible(int region, bool visible)
        {
            _clouds.SetVisible(region, visible);
        }

        public void Unlisten()
        {
            _clouds.Unlisten();
            Array.ForEach(_islands, icon => icon.Unlisten());
            Array.ForEach(_anchors, icon => icon.Unlisten());
        }

        private static void Listen(ClickableCloud[] icons, Action<int> onClick)
        {
            for (int i = 0; i < icons.Length; i++)
            {
                // Copied on each pass so that every lambda keeps its own index: the loop's i is
                // one shared variable, so with three icons, capturing it directly would make each
                // icon report 3.
                int index = i;
                icons[i].Listen(() => onClick(index));
            }
        }
    }
}
