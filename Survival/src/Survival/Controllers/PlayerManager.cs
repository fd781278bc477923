/*
 * Loads the player's record lazily through the data service under one key, and spends its coins
 * when DublonSubtract fires, calling exactly one of the two callbacks.
 */
using System;
using Acme.Cloud.DataService.Interfaces;
using Dublons.Signals;
using Save.Models;

namespace Survival.Controllers
{
    /// <summary>
    /// The player's record, loaded once (a new one when none is saved); it pays the coins that DublonSubtract asks.
    /// </summary>
    public class PlayerManager
    {
        private const string SAVE_KEY = "player";

        private readonly IDataService _dataService;
        private PlayerJson _player;

        public PlayerManager(IDataService dataService, DublonSubtract dublonSubtract)
        {
            _dataService = dataService;
            dublonSubtract.Listen(OnDublonSubtract);
        }

        public PlayerJson GetPlayerJson()
        {
            // The first call loads the saved record, or makes a new one; later calls return that
            // cached object.
            return _player ??= _dataService.Has(SAVE_KEY) ? _dataService.GetObject<PlayerJson>(SAVE_KEY) : new PlayerJson();
        }

        private void OnDublonSubtract(int cost, Action onEnough, Action onNotEnough)
        {
            // An equal balance pays: with 3 coins a cost of 3 leaves 0, while with 2 coins only
            // onNotEnough runs and nothing is taken.
            if (GetPlayerJson().Dublon < cost)
            {
                onNotEnough?.Invoke();
                return;
            }

            GetPlayerJson().Dublon -= cost;
            onEnough?.Invoke();
        }
    }
}
