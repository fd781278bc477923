using System;
using Things.Enums;
using UnityEngine;

namespace Things.Models
{
    [Serializable]
    public class Item
    {
        public ThingType Uid;
        public Sprite Icon;
        public ThingUse Use;
        public ThingClass Kind;
        public bool IsDesctructable;
        /// <summary>
        /// How many uses one piece lasts; 0 means that each use takes a piece.
        /// </summary>
        public int Durability;
    }
}
