/*
 * Configures the scene's Zenject container. It declares the signals first, then binds data assets
 * loaded from Resources and views found in the built hierarchy. After that come storages,
 * services, managers, window managers and activities. Most bindings are single instances created
 * when first injected, and NonLazy ones are created during install.
 */
using Acme.Analytics;
using Acme.Cloud.DataService;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using Acme.Utils;
using Containers;
using Containers.Controllers;
using DamageSystem;
using DefaultNamespace;
using DefaultNamespace.Survival.Ai.Enemy;
using DefaultNamespace.Survival.Islands;
using DefaultNamespace.Survival.Islands.View;
using DefaultNamespace.Survival.Islands.View.Windows.Managers;
using DefaultNamespace.Survival.Islands.View.Windows.View;
using Dublons.Signals;
using IslandCheckConditions;
using LoadLevelManager.Signals;
using Markers.Signals;
using Other;
using Quests;
using Setting.Models;
using Statistics;
using Statistics.Signals;
using Survival.Activities;
using Survival.Controllers;
using Survival.Drawers;
using Survival.GlobalMap;
using Survival.GlobalMap.MapView.MapGenerator;
using Survival.GlobalMap.MapView.MapWindowInterface;
using Survival.GlobalMap.MapView.MapWindowView;
using Survival.GlobalMap.MapView.PopWindows;
using Survival.GlobalMap.MapView.PopWindows.DefaultNamespace.Survival.Islands.View.Windows.View;
using Survival.Helpers;
using Survival.Islands.ResOnIsland;
using Survival.Signals;
using Survival.Views;
using Survival.Views.Panels;
using Survival.Weapon.Models;
using Survival.Widgets;
using Survival.Windows;
using Survival.Windows.Panels;
using Things.Models;
using UnityEngine;
using Zenject;
using Boat = DefaultNamespace.Survival.Islands.View.Boat;
using BoatActivity = Survival.Activities.Boat;
using Swimming = Survival.Signals.Swimming;

namespace Installers
{
    /// <summary>
    /// Binds the game scene: its signals, data, views, managers and activities.
    /// </summary>
    public class SurvivalInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            // Signals must be declared before anything that fires or listens to them is resolved.
            Container.DeclareSignal<OnBack>();
            Container.DeclareSignal<EndGameTimer>();
            Container.DeclareSignal<AddItem>();
            Container.DeclareSignal<Swimming>();
            Container.DeclareSignal<StatisticsAdd>();
            Container.DeclareSignal<EventMessage>();
            Container.DeclareSignal<ListenMarker>();
            Container.DeclareSignal<UnlistenMarker>();
            Container.DeclareSignal<AutoMove>();
            Container.DeclareSignal<UnloadLevel>();
            Container.DeclareSignal<SpawingResOnIslandManager.PickaxeHit>();
            Container.DeclareSignal<OpenStation>();
            Container.DeclareSignal<PlayerOnIsland>();
            Container.DeclareSignal<DublonSubtract>();

            // Each asset is loaded from Resources by name and bound as that single instance.
            Container.BindInstance(Resources.Load<Items>("Items"));
            Container.BindInstance(Resources.Load<ArmsData>("ArmsData"));
            Container.BindInstance(Resources.Load<ResOnIslandData>("ResOnIsland"));
            Container.BindInstance(Resources.Load<ResOnIslandPrefabs>("ResOnIslandPrefabs"));
            Container.BindInstance(Resources.Load<IslandPrefabs>("Islands"));
            Container.BindInstance(Resources.Load<GlobalMapData>("GlobalMap"));
            Container.BindInstance(Resources.Load<IslandRequired>("IslandRequired"));
            Container.BindInstance(Resources.Load<DropContainers>("DropContainers"));
            Container.Bind<GameSettings>().AsSingle();
            Container.Bind<BoatActivity.Settings>().AsSingle();

            // These views must already exist in the scene, which SceneBuilder makes before adding
            // the context.
            Container.Bind<UIHudInterface>().FromComponentInHierarchy();
            Container.Bind<NoBoatWindow>().FromComponentInHierarchy();
            Container.Bind<Movement>().FromComponentInHierarchy();
            Container.Bind<ArmsDrawer>().FromComponentInHierarchy();
            Container.Bind<MapWindowInterfaceView>().FromComponentInHierarchy();
            Container.Bind<MapWindowView>().FromComponentInHierarchy();
            Container.Bind<MapIslandGenerator>().FromComponentInHierarchy();
            Container.Bind<AnchorSwimWindow>().FromComponentInHierarchy();
            Container.Bind<IslandConditionsView>().FromComponentInHierarchy();
            Container.Bind<SwimToIslandWindow>().FromComponentInHierarchy();
            Container.Bind<SwimIslandWindow>().FromComponentInHierarchy();
            Container.Bind<Shading>().FromComponentInHierarchy();
            Container.Bind<Boat>().FromComponentInHierarchy();
            Container.Bind<UIStationWindow>().FromComponentInHierarchy();
            Container.Bind<UIChestPanel>().FromComponentInHierarchy();
            Container.Bind<UIInventoryPanel>().FromComponentInHierarchy();
            Container.Bind<UIDragItem>().FromComponentInHierarchy();

            // Two IStorage instances are told apart by id: a belt of 5 cells and a backpack of 15.
            // Consumers must ask by id.
            Container.Bind<IStorage>().WithId("belt").FromInstance(new Storage(5));
            Container.Bind<IStorage>().WithId("backpack").FromInstance(new Storage(15));
            Container.Bind<StackContainer>().AsSingle().NonLazy();
            // The save file is read once, when the first consumer resolves IDataService.
            Container.Bind<IDataService>().To<FileDataService>().AsSingle();
            Container.Bind<LocalizationManager>().AsSingle();
            Container.Bind<StatisticsManager>().AsSingle().NonLazy();
            Container.Bind<DamageManager>().AsSingle();
            Container.Bind<AudioPlayer>().AsSingle();
            Container.Bind<Caster>().AsSingle();
            // These are bound under every interface they implement as well as their own type.
            Container.BindInterfacesAndSelfTo<GameTimer>().AsSingle();
            Container.BindInterfacesAndSelfTo<MovementController>().AsSingle();
            Container.Bind<SpawingResOnIslandManager>().AsSingle();
            Container.Bind<PlayerManager>().AsSingle().NonLazy();
            Container.Bind<TutorialManager>().AsSingle();
            Container.Bind<DublonSignals>().AsSingle();
            Container.Bind<AdvertiseShow>().AsSingle();
            Container.Bind<AnalyticsManager>().AsSingle();
            Container.Bind<EnemyFabric>().AsSingle();
            Container.Bind<GlobalMapManager>().AsSingle();
            Container.Bind<SelectionManager>().AsSingle();
            Container.Bind<StationManager>().AsSingle().NonLazy();

            Container.Bind<WindowsController>().AsSingle();
            Container.BindInterfacesAndSelfTo<HudControlsManager>().AsSingle();
            Container.Bind<AlertAttentionPopupManager>().AsSingle();
            Container.Bind<BoatActivity.Transitions>().AsSingle();
            Container.Bind<MapWindowInterfaceManager>().AsSingle();
            Container.Bind<MapWindowInterfaceManager.Transitions>().AsSingle();
            Container.Bind<MapWindowManager>().AsSingle();
            Container.Bind<AnchorSwimManager>().AsSingle();
            Container.Bind<RequestManager>().AsSingle();
            Container.Bind<SwimToIslandWindowManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<StationWindowManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<ChestManager>().AsSingle();
            Container.Bind<ChestManager.Transitions>().AsSingle();
            Container.BindInterfacesAndSelfTo<InventoryManager>().AsSingle();

            Container.BindInterfacesAndSelfTo<Arms>().AsSingle();
            // BoatActivity is the activity. The Boat alias refers to the view bound above.
            Container.BindInterfacesAndSelfTo<BoatActivity>().AsSingle();
            Container.BindInterfacesAndSelfTo<Nothing>().AsSingle();
            Container.BindInterfacesAndSelfTo<PickAxe>().AsSingle();
            Container.BindInterfacesAndSelfTo<Spear>().AsSingle();
            // The full name is needed here because the Swimming alias means the signal.
            Container.BindInterfacesAndSelfTo<Survival.Activities.Swimming>().AsSingle();
        }
    }
}
