using System;
using Things.Enums;
using UnityEngine;

namespace Survival.Drawers
{
    /// <summary>
    /// The arm model in front of the camera, named after what it holds. A use runs the swing's start, then its
    /// hit.
    /// </summary>
    public class ArmsDrawer : MonoBehaviour
    {
        [SerializeField] private GameObject _hand;

        public bool IsDrawing => _hand.activeSelf;

        public void Draw(ThingUse use, string model)
        {
            _hand.name = model;
            _hand.SetActive(true);
        }

        public void Disable()
        {
            _hand.SetActive(false);
        }

        public void Use(ThingUse use, Action action, Action actionStart)
        {
            UseWeapon(action, actionStart);
        }

        public void UseWeapon(Action action, Action actionStart)
        {
            actionStart?.Invoke();
            action?.Invoke();
        }
    }
}
