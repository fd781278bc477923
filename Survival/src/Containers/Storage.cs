/*
 * Holds a fixed number of fresh cells. For example, Storage(5) has five.
 */
using System.Linq;
using Containers.Models;

namespace Containers
{
    public class Storage : IStorage
    {
        public Storage(int size)
        {
            Cells = Enumerable.Range(0, size).Select(_ => new Cell()).ToArray();
        }

        public Cell[] Cells { get; }
    }
}
