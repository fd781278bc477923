/*
 * Anything that exposes an array of item cells.
 */
using Containers.Models;

namespace Containers
{
    public interface IStorage
    {
        Cell[] Cells { get; }
    }
}
