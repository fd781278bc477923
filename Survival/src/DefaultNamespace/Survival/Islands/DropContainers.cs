/*
 * Lists container kinds by uid, each with the items it may drop and their chances, as a
 * ScriptableObject asset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DefaultNamespace.Survival.Islands
{
    /// <summary>
    /// What each kind of container holds when opened, with the chance of each item.
    /// </summary>
    [CreateAssetMenu(menuName = "Islands/DropContainers", fileName = "DropContainers")]
    public class DropContainers : ScriptableObject
    {
        public List<DropContainerModel> Containers;

        public DropContainerModel Get(string uid)
        {
            // Returns the first model with that uid, or null if none matches.
            return Containers.Find(x => x.Uid == uid);
        }
    }

    [Serializable]
    public class DropContainerModel
    {
        public string Uid;
        public OpenedContainer OpenedContainer;
    }

    [Serializable]
    public class OpenedContainer
    {
        public List<DropItem> Items;
    }

    [Serializable]
    public class DropItem
    {
        public string Uid;
        /// <summary>
        /// The range of Chance is not set here.
        /// </summary>
        public float Chance;
    }
}
