/*
 * Serializable pair of a drop container component and a place number, which starts at -1 until
 * set.
 */
using System;
using Survival.Components;
using UnityEngine;

namespace DefaultNamespace.Survival.Islands
{
    [Serializable]
    public class DropContainersForIsland
    {
        public DropContainerComponent Container;
        public int Place = -1;
    }
}
