using System;
using Acme.Gui;
using DefaultNamespace.Survival.Islands.View.Windows.View;
using Installers;
using Markers;
using Other;
using Survival.Drawers;
using Survival.Utils;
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
            GameObject player = Make("Player", null, true, typeof(Movement));
            player.tag = "Player";
            GameObject camera = Make("Camera", player, true, typeof(Camera), typeof(ArmsDrawer));
            camera.tag = "MainCamera";
            camera.transform.localPosition = new Vector3(0, 1, 0);

            GameObject hud = Make("HUD", null, true, typeof(UIHudController));
            Make("Interface", hud, true, typeof(UIHudInterface));
            Make("Markers", hud, true, typeof(MarkersView));
            Make("Alert", hud, false, typeof(NoBoatWindow));

            foreach (string res in new[] { "ResTree", "ResStone", "ResCopper" })
            {
                Resource(EngineHost.CreatePrefab(res), "ResOnIsland");
            }

            GameObject context = Make("Context", null, true, typeof(SurvivalInstaller));
            return context.AddComponent<SceneContext>();
        }

        /// <summary>
        /// A gatherable object: a collider on the layer, an exhausted look, a shake and sparks.
        /// </summary>
        private static void Resource(GameObject res, string layer)
        {
            res.layer = LayerMask.NameToLayer(layer);
            res.AddComponent<SphereCollider>().center = new Vector3(0, 1, 0);
            res.AddComponent<ResChangerView>();
            res.AddComponent<ResAnimator>();
            res.transform.Find("_exhausted").gameObject.SetActive(false);
            Make("Spark", res, true, typeof(Spark));
        }

        /// <summary>
        /// Windows wait inactive under the HUD until they are opened.
        /// </summary>
        private static GameObject Make(string name, GameObject parent, bool active, params Type[] components)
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
