/*
 * MonoBehaviour that holds a Uid string set on a scene object.
 */
using UnityEngine;

namespace Survival.Components
{
    public class DropContainerComponent : MonoBehaviour
    {
        public string Uid;
    }
}
