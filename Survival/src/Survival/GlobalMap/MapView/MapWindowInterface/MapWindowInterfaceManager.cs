/*
 * Controller for the global map screen. Show hooks cloud, island and anchor clicks on the map
 * manager. It subscribes once to PlayerOnIsland, wires the touchpad and home button, and pans the
 * camera to the player before the base window shows. Touchpad deltas move the camera within the
 * generator's min/max coordinates. Clicks are ignored while more than two windows are open. Close
 * reverses the wiring, and the subscription flag keeps Show and Close balanced and also backs
 * IsOpen.
 */
using Acme.Gui;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Survival.Components;
using Survival.GlobalMap.MapView.MapGenerator;
using Survival.GlobalMap.MapView.MapWindowView;
using Survival.GlobalMap.MapView.PopWindows;
using Survival.Islands.Data;
using Survival.Signals;
using Survival.Widgets.UI.Button;
using Survival.Windows.Panels;
using UnityEngine;
using Zenject;

namespace Survival.GlobalMap.MapView.MapWindowInterface
{
    public class MapWindowInterfaceManager : AbstractWindowManager
    {
        private readonly MapWindowInterfaceView _view;
        private readonly MapIslandGenerator _mapIslandGenerator;
        private readonly MapWindowManager _mapWindowManager;
        private readonly OnBack _onBack;
        private readonly OpenStation _openStation;
        private readonly HudControlsManager _hudControlsManager;
        private readonly GlobalMapManager _globalMapManager;
        private readonly PlayerOnIsland _playerOnIsland;
        private readonly Transitions _transitions;
        private readonly WindowsController _windowsController;

        /// <summary>
        /// World units per unit of touchpad input; OnMoveX and OnMoveY multiply each negated delta
        /// by it.
        /// </summary>
        private const float SPEED_MOVE_CAMERA = 25f;

        /// <summary>
        /// True while PlayerSwimToIsland is subscribed. Show checks it so repeated calls do not
        /// subscribe twice, and Close checks it before unsubscribing.
        /// </summary>
        private bool _playerOnIslandListen;

        public MapWindowInterfaceManager(MapWindowInterfaceView view,
            MapIslandGenerator mapIslandGenerator,
            MapWindowManager mapWindowManager,
            OnBack onBack,
            OpenStation openStation,
            HudControlsManager hudControlsManager,
            GlobalMapManager globalMapManager,
            PlayerOnIsland playerOnIsland,
            Transitions transitions,
            WindowsController windowsController) : base(view)
        {
            _view = view;
            _mapIslandGenerator = mapIslandGenerator;
            _mapWindowManager = mapWindowManager;
            _onBack = onBack;
            _openStation = openStation;
            _hudControlsManager = hudControlsManager;
            _globalMapManager = globalMapManager;
            _playerOnIsland = playerOnIsland;
            _transitions = transitions;
            _windowsController = windowsController;
        }

        /// <summary>
        /// Tracks the subscription flag, so it turns true in Show and false in Close.
        /// </summary>
        public bool IsOpen => _playerOnIslandListen;

        public override void Show()
        {
            _mapWindowManager.Listen(OnCloudClick, OnIslandClick, OnAnchorClick);
            _mapWindowManager.Show();
            
            if(!_playerOnIslandListen)
            {
                _playerOnIsland.Listen(PlayerSwimToIsland);
                _playerOnIslandListen = true;
            }
            
            // The view's first Listen also finds and caches the map camera, so it must run before
            // MoveToPlayerPosition and the camera clamps.
            _view.Listen(OnMoveX, OnMoveY);
            _view.Listen(Close);

            MoveToPlayerPosition();
            
            base.Show();
        }

        /// <summary>
        /// Left empty because all wiring happens in Show.
        /// </summary>
        public override void Listen()
        {
            //does nothing
        }

        private void PlayerSwimToIsland(bool swim, Index index)
        {
            // Only the start of a swim closes the map; a false value is ignored.
            if (!swim)
            {
                return;
            }
            
            Close();
        }

        /// <summary>
        /// The delta is negated, so dragging one way moves the camera the other way. For example,
        /// value -0.1 moves it +2.5 units. Once the camera is at or past the maximum x, a further
        /// negative value snaps it back to the maximum instead of moving it. The minimum works the
        /// same way for positive values. Moves that head back inside the bounds pass through.
        /// </summary>
        private void OnMoveX(float value)
        {
            if (_view.GetCameraX() >= _mapIslandGenerator.MaxCoords().x && value < 0)
            {
                _view.SetCameraPosition(_mapIslandGenerator.MaxCoords().x, _view.GetCameraY());
                return;
            }

            if (_view.GetCameraX() <= _mapIslandGenerator.MinCoords().x && value > 0)
            {
                _view.SetCameraPosition(_mapIslandGenerator.MinCoords().x, _view.GetCameraY());
                return;
            }
            
            _view.MoveCamera(-value * SPEED_MOVE_CAMERA, 0);
        }

        /// <summary>
        /// Same clamp-and-move rule as OnMoveX, applied to the y axis.
        /// </summary>
        private void OnMoveY(float value)
        {
            if (_view.GetCameraY() >= _mapIslandGenerator.MaxCoords().y && value < 0)
            {
                _view.SetCameraPosition(_view.GetCameraX(), _mapIslandGenerator.MaxCoords().y);
                return;
            }
            
            if (_view.GetCameraY() <= _mapIslandGenerator.MinCoords().y && value > 0)
            {
                _view.SetCameraPosition(_view.GetCameraX(), _mapIslandGenerator.MinCoords().y);
                return;
            }
            
            _view.MoveCamera(0, -value * SPEED_MOVE_CAMERA);
        }

        private void MoveToPlayerPosition()
        {
            // When the current anchor's Start value is 1, the camera goes to the generator's
            // first-location camera point; otherwise it goes to the player's map position. Both
            // moves are tweened.
            if (_globalMapManager.GetCurrentAnchor().Start == 1)
            {
                _view.MoveToCameraPosition(_mapIslandGenerator.FirstLocationCameraPostion.position.x, _mapIslandGenerator.FirstLocationCameraPostion.position.y);
                
            }
            else
            {
                _view.MoveToCameraPosition(_mapIslandGenerator.GetPlayerPosition().x, _mapIslandGenerator.GetPlayerPosition().y);
            }
        }

        public void Close()
        {
            // Unhooks the view first, then the PlayerOnIsland subscription, so neither fires
            // during the back transition.
            _view.UnlistenOnClose();
            if(_playerOnIslandListen)
            {
                _playerOnIsland.Unlisten(PlayerSwimToIsland);
                _playerOnIslandListen = false;
            }

            _onBack.Fire();
            _mapWindowManager.OnClose();
            
            _onBack.Fire();
        }

        private void OnCloudClick(int region)
        {
            if (IsOneWindowOpened())
            {
                return;
            }
            
            Debug.Log("region =" + region);
            // Searches the whole scene for a station component whose Station is "Radar". If one is
            // found, the map closes and that station opens. Otherwise the map closes and the HUD
            // opens crafting for "Radar".
            UIStationComponent[] stations = Object.FindObjectsOfType<UIStationComponent>();
            foreach (UIStationComponent station in stations)
            {
                if (station.Station.Equals("Radar"))
                {
                    Close();
                    _openStation.Fire(station);
                    return;
                }
            }

            Close();
            _hudControlsManager.OnCrafting("Radar");
        }

        

        private void OnIslandClick(Index index)
        {
            if (IsOneWindowOpened())
            {
                return;
            }
            
            Debug.Log("click on island " + index.Archipelago +"."+ index.Island);
            // Whether the visit goes ahead is decided by the global map manager.
            _globalMapManager.TryVisitIsland(index);
        }

        private bool IsOneWindowOpened()
        {
            // Returns true only when the controller reports more than two open windows; the three
            // click handlers then return early.
            return _windowsController.OpenWindows() > 2;
        }

        private void OnAnchorClick(int index)
        {
            if (IsOneWindowOpened())
            {
                return;
            }
            
            Debug.Log("Click on anchor = " + index);
            // Opens the anchor swim window with the clicked anchor index as its argument.
            _transitions.AnchorSwim.Fire(index);
        }
        
        /// <summary>
        /// Holds the open signal for the anchor swim window, built from the WindowsController at
        /// construction.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<AnchorSwimManager, int> AnchorSwim;

            public Transitions(WindowsController windows)
            {
                AnchorSwim = windows.Window<AnchorSwimManager, int>();
            }
        }
    }
}
