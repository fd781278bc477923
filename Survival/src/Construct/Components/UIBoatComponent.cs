/*
 * An empty MonoBehaviour with no fields or behavior.
 */
using UnityEngine;

namespace Construct.Components
{
    public class UIBoatComponent : MonoBehaviour
    {
    }
}
