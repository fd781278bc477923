/*
 * Manages the popup shown before sailing to an island. SetIslandManager must be called first,
 * because SetDescription and OnSwim both read the island model through it. The swim button starts
 * the voyage only when the island's TimerId is zero. Otherwise the timer must be cleared first, by
 * watching a video or, if none is ready, by spending 3 dublons. Either path goes through
 * OnShowVideo, which zeroes the view's timer and fires EndGameTimer with the timer id. The trophy
 * icons come from up to four item uids ranked by their summed drop weights.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using Advertising.Enums;
using DefaultNamespace.Survival.Ai.Enemy;
using DefaultNamespace.Survival.Islands.View.Windows.View;
using Dublons.Signals;
using Installers;
using Survival.Models;
using UnityEngine;

namespace DefaultNamespace.Survival.Islands.View.Windows.Managers
{
    public class SwimToIslandWindowManager : AbstractWindowManager, IPopUp
    {
        private readonly SwimToIslandWindow _view;
        private readonly OnBack _onBack;
        private readonly LocalizationManager _localizationManager;
        private readonly AdvertiseShow _advertise;
        private readonly EndGameTimer _endGameTimer;
        private readonly DropContainers _dropContainers;
        private readonly IslandPrefabs _islands;
        private readonly EnemyFabric _enemyFabric;
        private readonly DublonSignals _dublonSignals;
        private IslandManager _island;

        public SwimToIslandWindowManager(SwimToIslandWindow view, OnBack onBack, LocalizationManager localizationManager, AdvertiseShow advertise,
            IslandPrefabs islands, EndGameTimer endGameTimer, EnemyFabric enemyFabric, DublonSignals dublonSignals, DropContainers dropContainers) : base(view)
        {
            _view = view;
            _onBack = onBack;
            _localizationManager = localizationManager;
            _advertise = advertise;
            _endGameTimer = endGameTimer;
            _dropContainers = dropContainers;
            _islands = islands;
            _enemyFabric = enemyFabric;
            _dublonSignals = dublonSignals;
        }
        
        public override void Listen()
        {
            _view.Listen(OnClose, OnSwim);
        }
        
        private void OnClose()
        {
            _onBack.Fire();
        }

        public void SetIslandManager(IslandManager island)
        {
            _island = island;
            // The view receives the timer id together with whether a video is ready at this
            // moment.
            _view.SetTimer(island.GetModel().TimerId, _advertise.IsVideoReady());
        }

        public void SetParameters(float distance, int time, int enemies)
        {
            _view.SetTxtParameters(distance, time, enemies);
        }
        
        public void SetDescription(string desc)
        {
            var islandModel = _island.GetModel();
            
            var txt = _localizationManager.Get("Islands", desc);

            _view.SetTextDescription(txt);
            _view.SetIcon(_islands.GetPicture(islandModel.IslandType));
            _view.SetTrophies(_islands.GetItems(GetTrophiesFromContainers(islandModel.Containers).ToList()));
        }

        private void OnSwim()
        {
            // A TimerId of zero means no timer blocks the island, so the popup closes, every enemy
            // manager is cleared and the boat sets off.
            if (_island.GetModel().TimerId == 0)
            {
                OnClose();
                foreach (var manager in _enemyFabric.GetManagers())
                {
                    manager.Value.Clear();
                }
                _island.StartMovingToIsland();
                return;
            }
            if (_advertise.IsVideoReady())
            {
                // The video is shown under the "timereset" placement, and its result is handled by
                // OnShowVideo.
                _advertise.ShowVideo("timereset", OnShowVideo);
                return;
            }
            // Without a ready video, 3 dublons are charged. A successful charge is passed on as
            // Result.Success, and no failure callback is given.
            _dublonSignals.DublonSubtract.Fire(3, 
                () => {OnShowVideo(Result.Success);},
                null);
        }

        private void OnShowVideo(Result result)
        {
            if (result != Result.Success)
            {
                return;
            }
            _view.SetTimer(0, false);
            _endGameTimer.Fire(_island.GetModel().TimerId);
        }

        private string[] GetTrophiesFromContainers(List<DropContainersForIsland> dropContainersForIsland)
        {
            // The array always has four slots, and any unfilled ones stay null; with two distinct
            // uids the result is [a, b, null, null].
            var result = new string[4];
            var uids = new Dictionary<string ,int>();
            foreach (var container in dropContainersForIsland)
            {
                if (container == null || container.Container == null)
                {
                    continue;
                }

                // The "DublonStatic" container is not looked up; it adds a fixed weight of 25
                // under "Coins".
                if (container.Container.Uid == "DublonStatic")
                {
                    AddItem(uids, "Coins", 25);
                    continue;
                }
                var model = _dropContainers.Get(container.Container.Uid);
                foreach (var item in model.OpenedContainer.Items)
                {
                    // Each item's chance is rounded to an int and added to any weight the same uid
                    // already has from other containers.
                    AddItem(uids, item.Uid, Mathf.RoundToInt(item.Chance));
                }
            }
            // Entries are reordered by ascending total weight, so the keys taken below are the
            // lowest totals: Stone 10, Coins 25 and Wood 60 give Stone, Coins, Wood.
            uids = uids.OrderBy(pair => pair.Value).ToDictionary(pair => pair.Key, pair => pair.Value);
            var keys = uids.Keys.ToList();
            // At most four keys are copied, or fewer when fewer uids were collected.
            for (var i = 0; i < (uids.Count > 4 ? 4 : uids.Count); i++)
            {
                result[i] = keys[i];
            }
            return result;
        }

        private void AddItem(Dictionary<string, int> items, string uid, int countUid)
        {
            // Removing the entry and adding it back with the new sum leaves the uid holding its
            // accumulated weight.
            if (items.ContainsKey(uid))
            {
                var lastCount = items[uid];
                items.Remove(uid);
                items.Add(uid, lastCount + countUid);
                return;
            }
            
            items.Add(uid, countUid);
        }
    }
}
