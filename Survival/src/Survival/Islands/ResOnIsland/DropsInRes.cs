/*
 * One item a resource may drop, with Probality and a Min and Max count.
 */
using System;

namespace Survival.Islands.ResOnIsland
{
    [Serializable]
    public class DropsInRes
    {
        public string Item;
        public int Probality;
        public int Min;
        public int Max;
    }
}
