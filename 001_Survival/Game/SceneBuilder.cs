using System;
using Acme.Gui;
using DefaultNamespace.Survival.Islands.View.Windows.View;
using Installers;
using Survival.Views;
using UnityEngine;
using Zenject;

namespace Game
{
    /// <summary>
    /// Builds what Unity loads from the game scene and its prefabs, which are engine content and not files here.
    /// </summary>
    public static class SceneBuilder
    {
        public static SceneContext Build()
        {
            GameObject player = Object("Player", null, typeof(Movement));
            player.tag = "Player";
            Object("Camera", player, typeof(Camera)).tag = "MainCamera";

            GameObject hud = Object("HUD", null, typeof(UIHudController));
            Object("Interface", hud, typeof(UIHudInterface));
            Window("Alert", hud, typeof(NoBoatWindow));

            GameObject context = Object("Context", null, typeof(SurvivalInstaller));
            return context.AddComponent<SceneContext>();
        }

        private static GameObject Object(string name, GameObject parent, params Type[] components) => Make(name, parent, true, components);

        /// <summary>
        /// Windows wait inactive under the HUD until they are opened.
        /// </summary>
        private static GameObject Window(string name, GameObject parent, params Type[] components) => Make(name, parent, false, components);

        private static GameObject Make(string name, GameObject parent, bool active, Type[] components)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent?.transform, false);
            go.SetActive(active);
            foreach (Type type in components)
            {
                go.AddComponent(type);
            }

            return go;
        }
    }
}
