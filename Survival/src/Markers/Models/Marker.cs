using System;
using UnityEngine;

namespace Markers.Models
{
    /// <summary>
    /// A tappable icon over a point of the world; tapping it runs the action.
    /// </summary>
    public class Marker
    {
        public string NewRomb;

        public Marker(string uid, string icon, Vector3 position, int size, Color color, Color backColor, bool isArrow,
            bool isOnScreen, bool isBlink, Action action)
        {
            Uid = uid;
            Icon = icon;
            Position = position;
            Action = action;
        }

        public string Uid { get; }
        public string Icon { get; }
        public Vector3 Position { get; }
        public Action Action { get; }
    }
}
