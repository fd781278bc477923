/*
 * Serializable drop data holding only an Archipelago number.
 */
using System;

namespace Survival.Islands.Data.Drop
{
    [Serializable]
    public class DropsModel
    {
        public int Archipelago;
    }
}
