using UnityEngine;

namespace Other
{
    /// <summary>
    /// The sparks of a tool hitting a resource, shown at the point of the hit.
    /// </summary>
    public class Spark : MonoBehaviour
    {
        public void Show(Vector3 point)
        {
            transform.position = point;
        }
    }
}
