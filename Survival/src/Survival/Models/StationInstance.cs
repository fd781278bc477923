using System;
using System.Linq;
using Containers;

namespace Survival.Models
{
    /// <summary>
    /// A station's chest; its Data has one entry per lockable cell, "Cell0" and on, 1 once the cell is unlocked.
    /// </summary>
    public class StationInstance
    {
        public StationInstance(string name, IStorage storageInput, int lockedCells)
        {
            Name = name;
            StorageInput = storageInput;
            Data = Enumerable.Range(0, lockedCells).Select(i => new StationData { Key = "Cell" + i }).ToArray();
        }

        public string Name { get; }
        public IStorage StorageInput { get; }
        public StationData[] Data { get; }
    }

    [Serializable]
    public class StationData
    {
        public string Key;
        public int Value;
    }
}
