/*
 * Shows the countdown for a voyage in progress. SetTxtParameters sets the end time to startTime
 * seconds after now. Each frame, Update recomputes the cost of speeding up, shows the video and
 * coin buttons only when they can be used, and displays the time and distance left. When the time
 * runs out, the window closes itself. Watching a video or paying dublons closes it early. Closing
 * invokes the callback given to Listen once and unhooks both buttons. Pause and Resume push the
 * end time back by the paused interval.
 */
using System;
using Acme.Analytics;
using Acme.Gui;
using Acme.Localization.Controllers;
using Advertising.Enums;
using Plugins.Extensions.Acme.Utils;
using Quests;
using Survival.Controllers;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace DefaultNamespace.Survival.Islands.View.Windows.View
{
    public class SwimIslandWindow : MonoBehaviour
    {
        [Inject] private LocalizationManager _localization;
        [Inject] private AdvertiseShow _advertise;
        [Inject] private Boat _boat;
        [Inject] private AnalyticsManager _analytics;
        [Inject] private TutorialManager _tutorial;
        [Inject] private PlayerManager _player;


        [SerializeField] private Text _distance;
        [SerializeField] private Text _time;

        [Header("Ускорение")]
        [SerializeField] private UISimpleButton _videoAcc;
        [SerializeField] private UISimpleButton _coinsAcc;
        [SerializeField] private Text _textCost;
        
        private Action _onClose;
        private float _timeSwim;
        private float _pauseTime;

        private int _costAcceleration;

        public void SetTxtParameters(float dist, int startTime)
        {
            // Times use scaled Time.time; startTime 90 at Time.time 10 gives an end at 100.
            _timeSwim = startTime + Time.time;
        }

        private void Update()
        {
            GetCost();
            _videoAcc.gameObject.SetActive(_advertise.IsVideoReady());
            _coinsAcc.gameObject.SetActive(_player.GetPlayerJson().Dublon >= _costAcceleration);
            // The remainder is truncated to whole seconds, so 125.7 seconds shows as "02:05".
            var seconds = (int)(_timeSwim - Time.time);
            if (seconds <= 0)
            {
                Close();
                return;
            }
            var minutes = seconds / 60;
            var secondsClock = seconds % 60;
            _time.text = minutes.ToString("D2") + ":" + secondsClock.ToString("D2");
            // Distance is Speed times the whole seconds left, so Speed 2 with 125 seconds shows
            // "250.00" followed by the localized metre unit.
            var dist = _boat.Speed * seconds;
            _distance.text = dist.ToString("F2") + _localization.Get("Distance", "Metre");
        }

        private bool TutorDone()
        {
            return _tutorial.GetJson() != null && _tutorial.GetJson().IsTutorialDone;
        }
        
        public void Pause()
        {
            _pauseTime = Time.time;
        }

        public void Resume()
        {
            // The end moves later by the paused span: paused at 40 and resumed at 55, an end of
            // 100 becomes 115.
            _timeSwim = Time.time - _pauseTime + _timeSwim;
        }

        private void Start()
        {
            transform.parent = FindObjectOfType<UIHudController>().transform;
        }


        private void GetCost()
        {
            // The cost is derived from the seconds still left on the voyage.
            _costAcceleration = Cost.GetInt(_timeSwim - Time.time);
            _textCost.text = _costAcceleration.ToString();
            // Until the tutorial is done, a player with fewer dublons than the cost is topped up
            // to exactly the cost, so the coin button is available.
            if (TutorDone() || _player.GetPlayerJson().Dublon >= _costAcceleration)
            {
                return;
            }
            _player.GetPlayerJson().Dublon = _costAcceleration;
        }

        public void Listen(Action onClose)
        {
            _onClose = onClose;
            _videoAcc.Listen(OnVideo);
            _coinsAcc.Listen(OnCoins);
        }
        
        private void OnCoins()
        {
            // The coin handler checks the balance again, because it can shrink between frames.
            if (_player.GetPlayerJson().Dublon < _costAcceleration)
            {
                return;
            }
            _analytics.Event("coin.button.click");
            _player.GetPlayerJson().Dublon -= _costAcceleration;
            Close();
        }
        
        private void OnVideo()
        {
            _advertise.ShowVideo("travel", OnComleteVideo);
        }
        private void OnComleteVideo(Result result)
        {
            if (result != Result.Success)
            {
                return;
            }
            Close();
        }

        private void Close()
        {
            // The callback is cleared right after it runs, so a second close does not repeat it.
            _onClose?.Invoke();
            _onClose = null;
            gameObject.SetActive(false);
            Unlisten();
        }

        public void Unlisten()
        {
            _onClose = null;
            if (_videoAcc != null)
            {
                _videoAcc.Unlisten();    
            }

            if (_coinsAcc != null)
            {
                _coinsAcc.Unlisten();
            }
        }
    }
}
