/*
 * Runs the chest panel for the current station. Attach binds the station's input storage and the
 * unlock cost. Listen registers that storage with the selection manager, wires click, drag and
 * unlock callbacks, and hides the buttons of cells already unlocked; Unlisten undoes this. Each
 * Step picks how locked cells get unlocked (video, dublons or a no-internet alert) and stores the
 * matching handler in _onVideo. A tap records the cell index and calls that handler. On success
 * the station's "Cell<index>" entry is set to 1, the button fades out and the inventory redraws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Analytics;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using Advertising.Enums;
using Containers;
using DefaultNamespace;
using UnityEngine;
using Spreadsheets.Stepables;
using Survival.Controllers;
using Survival.Models;
using Survival.Views.Panels;
using Survival.Widgets;
using Survival.Widgets.UI.Button;
using Things.Models;
using Things.Enums;
using Dublons.Signals;
using Zenject;

namespace Survival.Windows.Panels
{
    public class ChestManager : IBackpack, IStepable, IPanel
    {
        /// <summary>
        /// Holds the signal that opens the attention alert popup, which is fired with "NoInternet".
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<AlertAttentionPopupManager, string> Alert;
            
            public Transitions(WindowsController window)
            {
                Alert = window.Window<AlertAttentionPopupManager, string>();
            }
        }

        private readonly UIChestPanel _view;
        private readonly SelectionManager _selection;
        private readonly AdvertiseShow _advertise;
        private readonly StationManager _stations;
        private readonly LocalizationManager _localization;
        private readonly AnalyticsManager _analytics;
        private readonly UIDragItem _dragItem;
        private readonly DublonSignals _dublonSignals;
        private readonly Transitions _transitions;

        private int _clicked;
        /// <summary>
        /// Each cell costs 10 dublons to unlock without a video; Attach shows this price on the
        /// buttons.
        /// </summary>
        private int _cost = 10;

        private StationInstance _station;

        public ChestManager(UIChestPanel view, SelectionManager selection, AdvertiseShow advertise, StationManager stations, LocalizationManager localization, AnalyticsManager analytics, UIDragItem dragItem, DublonSignals dublonSignals, Transitions transitions)
        {
            _view = view;
            _selection = selection;
            _advertise = advertise;
            _stations = stations;
            _localization = localization;
            _analytics = analytics;
            _dragItem = dragItem;
            _transitions = transitions;
            _dublonSignals = dublonSignals;
        }

        public void Attach(Transform parent)
        {
            _view.Attach(parent);

            // Attach must run before Listen, Unlisten and the unlock handlers, since they all read
            // _station.
            _station = _stations.Current;

            _view.Set(_station.StorageInput);
            
            _view.SetCost(_cost);
        }

        public void Detach()
        {
            _view.Detach();
        }

        public void Listen()
        {
            _selection.Listen(_view.Refresh);

            _selection.Register(_station.StorageInput);

            var header = _localization.Get("Station.Chest", _station.Name);
            _view.Listen(header, OnClick, OnDrag, OnVideo, _dragItem);

            // The selection refresh runs after registering, so the newly bound storage is drawn.
            _selection.Refresh();

            UpdateButtons();
            _view.Blink();
        }

        public void Unlisten()
        {
            _selection.Unlisten(_view.Refresh);

            _selection.Unregister(_station.StorageInput);

            _view.Unlisten();
            _view.Off();
        }

        public string Uid => "Chest";

        private bool _isVideoPause;
        /// <summary>
        /// The chest reports itself paused while the panel is inactive in the hierarchy or while an
        /// unlock video is playing.
        /// </summary>
        public bool IsPaused => !_view.IsEnable() || _isVideoPause == true;

        private void OnClick(int index, IStorage storage)
        {
            _selection.OnClick(index, storage);
        }

        private void OnDrag(int index, IStorage storage)
        {
            _selection.OnDrag(index, storage);
        }

        private void OnVideo(int index)
        {
            D.Log("Click", index);

            _clicked = index;

            // _onVideo is assigned only in RefreshButtons, which Step calls, so a tap depends on
            // at least one step having run.
            _onVideo();
        }

        public void Step()
        {
            RefreshButtons();
        }

        private void UpdateButtons()
        {
            for (int i = 0; i < _station.Data.Length; i++)
            {
                // A value of 1 marks an unlocked cell, and the entry's position in Data is used as
                // the button index.
                if (_station.Data[i].Value == 1)
                {
                    _view.Deactivate(i, true);
                }
            }
                
        }

        private Action _onVideo;

        private void RefreshButtons()
        {
            UIVideoButton.ButtonType buttonType;
            // Being offline takes precedence; when online, a ready video is preferred and dublons
            // are the fallback.
            if (!_advertise.NoInternet())
            {
                if (_advertise.IsVideoReady())
                {
                    buttonType = UIVideoButton.ButtonType.Video;
                    _onVideo = OnVideo;
                }
                else
                {
                    buttonType = UIVideoButton.ButtonType.Dublons;
                    _onVideo = OnDublons;
                }
            }
            else
            {
                buttonType = UIVideoButton.ButtonType.NoInternet;
                _onVideo = OnNoInternet;
            }
            _view.RefreshButtons(buttonType);
        }

        private void OnVideo()
        {
            // The pause flag is set while the video plays, and OnComplete clears it whatever the
            // result.
            _isVideoPause = true;
            _advertise.ShowVideo("cell", OnComplete);
        }
        
        private void OnNoInternet()
        {
            _transitions.Alert.Fire("NoInternet");
        }
        
        private void OnDublons()
        {
            // _cost dublons are charged, and OnEnough runs only when the charge succeeds.
            _dublonSignals.DublonSubtract.Fire(_cost, OnEnough, null);
        }

        private void OnEnough()
        {
            var id = "Cell" + _clicked;
            // Station data must contain a key for each button, such as "Cell2" for index 2, or
            // First throws.
            _station.Data.First(x => x.Key == id).Value = 1;
            _view.Deactivate(_clicked, false);
            _view.Refresh();
        }
        
        private void OnComplete(Result advertiseResult)
        {
            // The pause flag is cleared before checking the result, so a failed video also resumes
            // stepping.
            _isVideoPause = false;
            if (advertiseResult != Result.Success)
            {
                return;
            }
            var id = "Cell" + _clicked;
            _station.Data.First(x => x.Key == id).Value = 1;
            D.Log("VV", JsonUtility.ToJson(_station.Data.First(x => x.Key == id)));
            _view.Deactivate(_clicked, false);
            _view.Refresh();
            
            // The analytics event sends the unlocked cell index as a string under
            // "containerindex".
            Dictionary<string, object> parameters = new Dictionary<string, object> 
            {
                {"containerindex", _clicked.ToString()}
            };
            _analytics.Event("station.container.open", parameters);
        }
    }
}
