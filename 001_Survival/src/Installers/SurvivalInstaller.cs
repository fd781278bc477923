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
using DefaultNamespace.Survival.Islands.View.Windows.View;
using LoadLevelManager.Signals;
using Markers.Signals;
using Other;
using Setting.Models;
using Statistics;
using Statistics.Signals;
using Survival.Activities;
using Survival.Controllers;
using Survival.Drawers;
using Survival.Helpers;
using Survival.Islands.ResOnIsland;
using Survival.Signals;
using Survival.Views;
using Survival.Weapon.Models;
using Survival.Windows;
using Survival.Windows.Panels;
using Things.Models;
using UnityEngine;
using Zenject;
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

            Container.BindInstance(Resources.Load<Items>("Items"));
            Container.BindInstance(Resources.Load<ArmsData>("ArmsData"));
            Container.BindInstance(Resources.Load<ResOnIslandData>("ResOnIsland"));
            Container.BindInstance(Resources.Load<ResOnIslandPrefabs>("ResOnIslandPrefabs"));
            Container.BindInstance(new GameSettings());
            Container.BindInstance(new BoatActivity.Settings());

            Container.Bind<UIHudInterface>().FromComponentInHierarchy();
            Container.Bind<NoBoatWindow>().FromComponentInHierarchy();
            Container.Bind<Movement>().FromComponentInHierarchy();
            Container.Bind<ArmsDrawer>().FromComponentInHierarchy();

            Container.Bind<IStorage>().WithId("belt").FromInstance(new Storage(5));
            Container.Bind<IStorage>().WithId("backpack").FromInstance(new Storage(20));
            Container.Bind<StackContainer>().AsSingle().NonLazy();
            Container.Bind<IDataService>().To<FileDataService>().AsSingle();
            Container.Bind<LocalizationManager>().AsSingle();
            Container.Bind<StatisticsManager>().AsSingle().NonLazy();
            Container.Bind<DamageManager>().AsSingle();
            Container.Bind<AudioPlayer>().AsSingle();
            Container.Bind<Caster>().AsSingle();
            Container.BindInterfacesAndSelfTo<GameTimer>().AsSingle();
            Container.BindInterfacesAndSelfTo<MovementController>().AsSingle();
            Container.Bind<SpawingResOnIslandManager>().AsSingle();

            Container.Bind<WindowsController>().AsSingle();
            Container.BindInterfacesAndSelfTo<HudControlsManager>().AsSingle();
            Container.Bind<AlertAttentionPopupManager>().AsSingle();
            Container.Bind<BoatActivity.Transitions>().AsSingle();

            Container.BindInterfacesAndSelfTo<Arms>().AsSingle();
            Container.BindInterfacesAndSelfTo<BoatActivity>().AsSingle();
            Container.BindInterfacesAndSelfTo<Nothing>().AsSingle();
            Container.BindInterfacesAndSelfTo<PickAxe>().AsSingle();
            Container.BindInterfacesAndSelfTo<Spear>().AsSingle();
            Container.BindInterfacesAndSelfTo<Survival.Activities.Swimming>().AsSingle();
        }
    }
}
