using Acme.Gui;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using DefaultNamespace.Survival.Islands.View.Windows.View;
using Survival.Windows;
using Survival.Windows.Panels;
using Zenject;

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

            Container.Bind<UIHudInterface>().FromComponentInHierarchy();
            Container.Bind<NoBoatWindow>().FromComponentInHierarchy();

            Container.Bind<LocalizationManager>().AsSingle();
            Container.Bind<WindowsController>().AsSingle();
            Container.BindInterfacesAndSelfTo<HudControlsManager>().AsSingle();
            Container.Bind<AlertAttentionPopupManager>().AsSingle();
        }
    }
}
