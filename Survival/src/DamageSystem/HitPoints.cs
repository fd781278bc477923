/*
 * Holds one hit point value, for example 30 for the wolf.
 */
using UnityEngine;

namespace DamageSystem
{
    public class HitPoints : MonoBehaviour
    {
        public float Value;
    }
}
