/*
 * Turns SetActive(true/false) into Activate and Deactivate calls on a GameObject, and Activate on
 * a Component's object.
 */
using UnityEngine;

namespace Acme.Helpers
{
    public static class GameObjectExtensions
    {
        public static void Activate(this GameObject gameObject)
        {
            gameObject.SetActive(true);
        }

        public static void Deactivate(this GameObject gameObject)
        {
            gameObject.SetActive(false);
        }

        public static void Activate(this Component component)
        {
            component.gameObject.SetActive(true);
        }
    }
}
