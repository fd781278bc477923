/*
 * Creates the game scene's objects by hand. Resource, island and container prefabs get their
 * components first, then come the player and camera, the HUD with its windows, the boat, a station
 * and the world map. Most windows start inactive, and private fields the UI code reads are filled
 * through EngineHost.Set. The context holding the installer is made last, so every view it binds
 * from the hierarchy already exists when it runs.
 */
using System;
using System.Linq;
using Acme.Gui;
using DamageSystem;
using DefaultNamespace.Survival.Islands.View;
using DefaultNamespace.Survival.Islands.View.Windows.View;
using Installers;
using Markers;
using Other;
using Survival.Components;
using Survival.Drawers;
using Survival.GlobalMap;
using Survival.GlobalMap.MapView.MapGenerator;
using Survival.GlobalMap.MapView.MapWindowInterface;
using Survival.GlobalMap.MapView.MapWindowView;
using Survival.GlobalMap.MapView.Other;
using Survival.GlobalMap.MapView.PopWindows.DefaultNamespace.Survival.Islands.View.Windows.View;
using Survival.Islands.Data;
using Survival.Islands.ResOnIsland;
using Survival.Utils;
using Survival.Views;
using Survival.Views.Panels;
using Survival.Widgets;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;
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
            foreach (string res in new[] { "ResTree", "ResStone", "ResCopper" })
            {
                // All three resource prefabs share the "ResOnIsland" layer.
                Resource(EngineHost.CreatePrefab(res), "ResOnIsland");
            }

            foreach (string island in new[] { "IslandSandbank", "IslandContainer", "IslandLightHouse" })
            {
                Island(EngineHost.CreatePrefab(island));
            }

            foreach (string container in new[] { "DublonStatic", "Crate", "Barrel" })
            {
                // The container's Uid is its prefab name, for example "Crate".
                EngineHost.CreatePrefab(container).AddComponent<DropContainerComponent>().Uid = container;
            }

            // The player is a root object, and the camera is its child.
            GameObject player = Make("Player", null, true, typeof(Movement));
            player.tag = "Player";
            GameObject camera = Make("Camera", player, true, typeof(Camera), typeof(ArmsDrawer));
            // The MainCamera tag is what Unity's Camera.main looks for. The local offset puts the
            // camera one unit above the player.
            camera.tag = "MainCamera";
            camera.transform.localPosition = new Vector3(0, 1, 0);

            GameObject hud = Make("HUD", null, true, typeof(UIHudController));
            Make("Interface", hud, true, typeof(UIHudInterface));
            Make("Markers", hud, true, typeof(MarkersView));
            // From here on, windows are created inactive so they stay hidden until opened.
            Make("Alert", hud, false, typeof(NoBoatWindow));
            Make("Map", hud, false, typeof(MapWindowInterfaceView));
            GameObject anchor = Make("Anchor", hud, false, typeof(AnchorSwimWindow));
            // Nest expects both named children to already exist under the anchor window. Here the
            // time child moves under _timeObjects, and food and water move under _costsObject.
            Nest(anchor, "_time", "_timeObjects");
            Nest(anchor, "_food", "_costsObject");
            Nest(anchor, "_water", "_costsObject");
            Make("Requirements", hud, false, typeof(IslandConditionsView));
            GameObject swimTo = Make("SwimTo", hud, false, typeof(SwimToIslandWindow));
            // Four active Image children are passed as _trophies. SwimToIslandWindow.SetTrophies
            // walks this array, so it needs at least four items.
            EngineHost.Set(swimTo.GetComponent<SwimToIslandWindow>(), "_trophies",
                Enumerable.Range(0, 4).Select(i => Make("Trophy" + i, swimTo, true, typeof(Image)).GetComponent<Image>()).ToArray());
            // This label sits under _wait, so it shows only while SetTimer gets a non-zero timer
            // id.
            Make("Label", swimTo.transform.Find("_wait").gameObject, true, typeof(Text)).GetComponent<Text>().text = "Wait, or pay 3 coins";
            Make("Swim", hud, false, typeof(SwimIslandWindow));
            // Shading gets its Animator and Image on the same object.
            var shading = Make("Shading", hud, false, typeof(Animator), typeof(Image), typeof(Shading)).GetComponent<Shading>();
            // The two timings are 0.5 s and 1 s.
            EngineHost.Set(shading, "_timeToCreateBoat", 0.5f);
            EngineHost.Set(shading, "_timeToEnd", 1f);

            Make("Station", hud, false, typeof(UIStationWindow));
            GameObject chest = Make("Chest", hud, false, typeof(UIChestPanel));
            // Three unlock buttons, each with a CanvasGroup and a UIVideoButton, are passed as
            // _buttons.
            EngineHost.Set(chest.GetComponent<UIChestPanel>(), "_buttons", Enumerable.Range(0, 3).Select(i =>
                Make("Unlock" + i, chest, true, typeof(CanvasGroup), typeof(UIVideoButton)).GetComponent<UIVideoButton>()).ToArray());
            GameObject inventory = Make("Inventory", hud, false, typeof(UIInventoryPanel));
            // The belt is placed at y -300 and the backpack at y -500, so their cells do not
            // overlap.
            inventory.transform.Find("_belt").localPosition = new Vector3(0, -300, 0);
            inventory.transform.Find("_backpack").localPosition = new Vector3(0, -500, 0);
            // Each action button gets a Text named after the child minus its leading underscore,
            // for example "_split" becomes "split". The buttons start hidden.
            foreach (string action in new[] { "_use", "_split", "_remove" })
            {
                GameObject button = inventory.transform.Find(action).gameObject;
                button.AddComponent<Text>().text = action.Substring(1);
                button.SetActive(false);
            }

            Make("DragItem", hud, false, typeof(UIDragItem));

            // The boat waits inactive at the root. With Speed 5, IslandManager.Sail shows 50 m as
            // 10 s.
            Make("Boat", null, false, typeof(Boat)).GetComponent<Boat>().Speed = 5;
            Make("Radar", null, true, typeof(UIStationComponent)).GetComponent<UIStationComponent>().Station = "Radar";
            // This is the same "GlobalMap" asset the installer binds.
            WorldMap(Resources.Load<GlobalMapData>("GlobalMap"));

            // The installer component is added first and SceneContext second, on the same object.
            return Make("Context", null, true, typeof(SurvivalInstaller)).AddComponent<SceneContext>();
        }

        /// <summary>
        /// The map view: its camera, a cloud per region, and an icon per island and anchor where the data puts them.
        /// </summary>
        private static void WorldMap(GlobalMapData map)
        {
            // The map root starts inactive like the HUD windows.
            GameObject world = Make("WorldMap", null, false, typeof(MapWindowView), typeof(MapIslandGenerator));
            var view = world.GetComponent<MapWindowView>();
            // The map camera sits 10 units back along z.
            world.transform.Find("_camera").position = new Vector3(0, 0, -10);
            GameObject clouds = world.transform.Find("_clouds").gameObject;
            // Each region gets a MapCloud carrying its uid, a clickable cloud sprite, and name and
            // hint meshes. They are passed as _regions in the data's order.
            EngineHost.Set(clouds.GetComponent<CloudsOnMapView>(), "_regions", map.Regions.Select(r =>
            {
                GameObject region = Make("Region" + r.Uid, clouds, true, typeof(MapCloud));
                region.GetComponent<MapCloud>().RegiounUid = r.Uid;
                Make("Cloud", region, true, typeof(SpriteRenderer), typeof(ClickableCloud));
                Make("Name", region, true, typeof(MeshRenderer));
                Make("Hint", region, true, typeof(MeshRenderer));
                return region.GetComponent<MapCloud>();
            }).ToArray());
            // Island icons are named after the island uid. Anchor icons are named by index, for
            // example "Anchor0".
            EngineHost.Set(view, "_islands", map.Islands.Select(island => Icon(world, "Island" + island.Index.GetUid(), island.MapPosition)).ToArray());
            EngineHost.Set(view, "_anchors", map.Anchors.Select((a, i) => Icon(world, "Anchor" + i, a.MapPosition)).ToArray());
            Transform firstLocation = Make("FirstLocation", world, true).transform;
            // This local point is handed to the generator as the camera's first location.
            firstLocation.localPosition = new Vector3(10, 5, 0);
            world.GetComponent<MapIslandGenerator>().FirstLocationCameraPostion = firstLocation;
        }

        private static ClickableCloud Icon(GameObject map, string name, Vector3 position)
        {
            GameObject icon = Make(name, map, true, typeof(SpriteRenderer), typeof(ClickableCloud));
            // The position is local to the map root.
            icon.transform.localPosition = position;
            return icon.GetComponent<ClickableCloud>();
        }

        /// <summary>
        /// An island: where the player lands, its billboard, places for resources, an enemy and a bush.
        /// </summary>
        private static void Island(GameObject island)
        {
            var view = island.AddComponent<IslandGameObject>();
            // The landing point is 8 units in front of the island's origin. Land moves the player
            // to its world position.
            view.PlayerPoint = Make("PlayerPoint", island, true).transform;
            view.PlayerPoint.localPosition = new Vector3(0, 0, -8);
            view.Island = Make("Model", island, true);
            view.Image = Make("Image", island, false, typeof(MeshRenderer));
            var environment = Make("Environment", island, true, typeof(EnvironmentModel)).GetComponent<EnvironmentModel>();
            // Three resource places are set at (-4,0,0), (4,0,0) and (0,0,4) and passed as
            // _places.
            EngineHost.Set(environment, "_places", new[] { new Vector3(-4, 0, 0), new Vector3(4, 0, 0), new Vector3(0, 0, 4) }.Select(p =>
            {
                Transform place = Make("Place", environment.gameObject, true).transform;
                place.localPosition = p;
                return place;
            }).ToArray());
            GameObject wolf = Make("Wolf", island, true, typeof(SphereCollider), typeof(HitPoints));
            // The Enemy tag is what IslandManager.Land looks for when it collects this island's
            // enemies.
            wolf.tag = "Enemy";
            wolf.layer = LayerMask.NameToLayer("Enemy");
            wolf.transform.localPosition = new Vector3(6, 0, 6);
            // The collider center is raised one unit off the ground, as for resources.
            wolf.GetComponent<SphereCollider>().center = new Vector3(0, 1, 0);
            wolf.GetComponent<HitPoints>().Value = 30;
            GameObject bush = Make("Bush", island, true, typeof(SphereCollider), typeof(ResOnIslandComponentMarker));
            // The bush is a gatherable object of type Bush on the "ResOnIslandExisting" layer.
            bush.layer = LayerMask.NameToLayer("ResOnIslandExisting");
            bush.transform.localPosition = new Vector3(-6, 0, 6);
            bush.GetComponent<ResOnIslandComponentMarker>().Type = ResType.Bush;
        }

        private static void Nest(GameObject window, string child, string parent)
        {
            // The child keeps its local values when it is reparented, because worldPositionStays
            // is false.
            window.transform.Find(child).SetParent(window.transform.Find(parent), false);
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
            // The exhausted look starts hidden.
            res.transform.Find("_exhausted").gameObject.SetActive(false);
            Make("Spark", res, true, typeof(Spark));
        }

        /// <summary>
        /// Windows wait inactive under the HUD until they are opened.
        /// </summary>
        private static GameObject Make(string name, GameObject parent, bool active, params Type[] components)
        {
            var go = new GameObject(name);
            // A null parent leaves the object at the scene root. Passing false keeps local values.
            go.transform.SetParent(parent?.transform, false);
            // Activation is set before components are added. On inactive objects, Unity delays
            // their Awake and OnEnable until activation.
            go.SetActive(active);
            foreach (Type type in components)
            {
                go.AddComponent(type);
            }

            return go;
        }
    }
}
