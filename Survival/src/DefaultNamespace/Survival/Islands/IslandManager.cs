/*
 * Runs one island's cycle. StartMovingToIsland fires the swim signals and shades the screen, and
 * the shading calls Sail, which moves and shows the boat and waits for the swim window to call
 * Land. Land spawns the island with its resources and enemies. Any later PlayerOnIsland with swim
 * true tears the island down and starts a timer. The timer's id lives in the model until
 * EndGameTimer reports it.
 */
using System.Linq;
using Acme.Utils;
using DefaultNamespace.Survival.Ai.Enemy;
using DefaultNamespace.Survival.Islands.View;
using DefaultNamespace.Survival.Islands.View.Windows.View;
using Installers;
using global::Survival.Controllers;
using global::Survival.Islands.Data;
using global::Survival.Islands.ResOnIsland;
using global::Survival.Signals;
using global::Survival.Views;
using UnityEngine;

namespace DefaultNamespace.Survival.Islands
{
    /// <summary>
    /// One island of the map: sailing there, landing, and the wait that starts when the player leaves it.
    /// </summary>
    public class IslandManager
    {
        private readonly IslandModel _model;
        private readonly IslandPrefabs _prefabs;
        private readonly Shading _shading;
        private readonly Boat _boat;
        private readonly SwimIslandWindow _swimWindow;
        private readonly SpawingResOnIslandManager _resources;
        private readonly EnemyFabric _enemies;
        private readonly MovementController _movement;
        private readonly Movement _player;
        private readonly PlayerOnIsland _playerOnIsland;
        private readonly Swimming _swimming;
        private readonly GameTimer _timer;
        private IslandGameObject _island;

        public IslandManager(IslandModel model, IslandPrefabs prefabs, Shading shading, Boat boat, SwimIslandWindow swimWindow,
            SpawingResOnIslandManager resources, EnemyFabric enemies, MovementController movement, Movement player,
            PlayerOnIsland playerOnIsland, Swimming swimming, GameTimer timer, EndGameTimer endGameTimer)
        {
            _model = model;
            _prefabs = prefabs;
            _shading = shading;
            _boat = boat;
            _swimWindow = swimWindow;
            _resources = resources;
            _enemies = enemies;
            _movement = movement;
            _player = player;
            _playerOnIsland = playerOnIsland;
            _swimming = swimming;
            _timer = timer;
            // Subscribing at construction means every manager sees every island's PlayerOnIsland,
            // including the one this manager fires itself.
            _playerOnIsland.Listen(OnPlayerOnIsland);
            endGameTimer.Listen(OnEndTimer);
        }

        public IslandModel GetModel()
        {
            return _model;
        }

        public void StartMovingToIsland()
        {
            // Because OnPlayerOnIsland ignores the index, this also makes whichever manager has an
            // island loaded tear it down.
            _playerOnIsland.Fire(true, _model.Index);
            _swimming.Fire(true);
            _shading.ShowShading(Sail, true);
        }

        private void Sail()
        {
            // The boat starts where the player stands.
            _boat.transform.position = _player.transform.position;
            _boat.gameObject.SetActive(true);
            // For example, an island at (30,0,40) with the boat at the origin is 50 away, which
            // shows as 10 s at speed 5.
            float distance = (_model.WorldPosition - _boat.transform.position).magnitude;
            _boat.Swim(_model.WorldPosition, distance);
            _swimWindow.SetTxtParameters(distance, (int)(distance / _boat.Speed));
            // Land runs when the swim window calls back.
            _swimWindow.Listen(Land);
        }

        /// <summary>
        /// The island is placed where the map says, and its resources and enemies come with it.
        /// </summary>
        private void Land()
        {
            _boat.Stop();
            _boat.gameObject.SetActive(false);
            // The prefab is picked by island type.
            _island = Object.Instantiate(_prefabs.GetPrefab(_model.IslandType));
            _island.transform.position = _model.WorldPosition;
            _movement.SetPosition(_island.PlayerPoint.position);
            _resources.Create(_model, _island.GetComponentInChildren<EnvironmentModel>());
            _resources.CreateResFromObjectsOnScene(_model.WorldPosition);
            // Enemies are registered under this instance's id, from every child tagged Enemy.
            _enemies.Add(_island.GetInstanceID(), _island.GetComponentsInChildren<Transform>()
                .Where(t => t.CompareTag("Enemy")).Select(t => t.gameObject).ToList());
            // Firing false does not reach the teardown, so the new island stays.
            _playerOnIsland.Fire(false, _model.Index);
            _swimming.Fire(false);
        }

        private void OnPlayerOnIsland(bool swim, Index index)
        {
            // Ignores arrivals, and ignores managers whose island is not loaded.
            if (!swim || _island == null)
            {
                return;
            }

            _resources.Destroy();
            Object.Destroy(_island.gameObject);
            _island = null;
            // A non-zero TimerId marks a running wait. SwimToIslandWindow.SetTimer shows its wait
            // panel for it.
            _model.TimerId = _timer.StartWithoutSave(_model.Seconds);
        }

        private void OnEndTimer(int id)
        {
            // Only this island's own timer clears it. Zero means no wait.
            if (id == _model.TimerId)
            {
                _model.TimerId = 0;
            }
        }
    }
}
