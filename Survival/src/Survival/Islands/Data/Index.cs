/*
 * Names an island by archipelago and island number; GetUid joins them, so 2 and 5 give "2.5".
 */
using System;

namespace Survival.Islands.Data
{
    [Serializable]
    public class Index
    {
        public int Archipelago;
        public int Island;

        public string GetUid()
        {
            return Archipelago + "." + Island;
        }
    }
}
