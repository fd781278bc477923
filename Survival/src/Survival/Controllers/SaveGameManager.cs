/*
 * Loads and saves the player's run for the survival level. Load sends the player down one of four
 * paths: a new player is created and saved, a living player is restored, a dead player with a
 * respawn choice is revived, and a dead player without one is sent to the GameOver scene. Save
 * copies vitals, timers, world time and a position into the PlayerJson set by Load, then persists
 * them through the player, builder and statistics managers. Saves come from Tick every 15 real
 * seconds, from the quit event and from level unload.
 */
using System.Collections.Generic;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Signals;
using Adrvertise;
using Containers.Controllers;
using Containers.Models.Storage;
using Construct;
using Construct.Controllers;
using Construct.Model;
using DG.Tweening;
using DefaultNamespace.Survival.GameOver;
using InteractableTutorial;
using LoadLevelManager;
using LoadLevelManager.Signals;
using Observer;
using Observer.Interfaces;
using Other;
using Quests;
using Save.Models;
using Setting.Models;
using Setting.Signals;
using Statistics;
using Statistics.Models;
using Statistics.Signals;
using Survival.MapEvents;
using Survival.Models;
using Survival.Signals;
using Survival.Windows;
using Things.Models;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using Object = UnityEngine.Object;

namespace Survival.Controllers
{
    public class SaveGameManager : ITickable
    {
        private readonly ContainersFactory _containers;
        private readonly Builder _builder;
        private readonly IDataService _dataService;
        private readonly Constructions _constructions;
        private readonly StartIngridients _startIngredients;
        private readonly StatisticsAdd _statisticsAdd;
        private readonly StatisticsInc _statisticsInc;
        private readonly QuestManager _questManager;
        private readonly StatisticsManager _statisticsManager;
        private readonly StatusesSettings _statusesSettings;
        private readonly RegionQuestLineManager _regionQuestLine;
        private readonly InteractableTutorialManager _interactable;
        private readonly TutorialStepDone _tutorialStepDone;
        private readonly LevelManager _levelManager;
        private readonly ObserverManager _observerManager;
        private readonly WorldTimeManager _worldTimeManager;
        private readonly PlayerManager _playerManager;
        private readonly UnloadLevel _unLoadLevel;
        private readonly MapEventsManager _eventsManager;
        private readonly Pause _pause;
        private readonly ProcessesManager _processesManager;
        private readonly AnalyticsRaft _analytics;
        private readonly PlayerLevels _levels;
        private readonly PlayerStatus _playerStatus;
        private readonly ScoreItemsForGameOver _scoreItemsForGameOver;
        private readonly HealthRegenerationSettings _healthRegenerationSettings;

        /// <summary>
        /// Real time of the last save or autosave reset; Tick compares the current time against it.
        /// </summary>
        private double _previous;
        private PlayerJson _playerJson;
        private System.Action _stepDone;
        private IObserver<float> _worldTime;
        private IObserver<float> _totalPlayerTime;
        private bool _isGameOver;

        public SaveGameManager(ContainersFactory containers, Builder builder, IDataService dataService,
            Constructions constructions, StartIngridients startIngredients, StatisticsAdd statisticsAdd,
            StatisticsInc statisticsInc, StatisticsManager statisticsManager, StatusesSettings statusesSettings, QuestManager questManager,
            RegionQuestLineManager regionQuestLine,
            InteractableTutorialManager interactable, TutorialStepDone tutorialStepDone, LevelManager levelManager,
            ObserverManager observerManager, WorldTimeManager worldTimeManager, PlayerManager playerManager,
            UnloadLevel unLoadLevel,
            MapEventsManager eventsManager, Pause pause, PlayerLevels levels,
            PlayerStatus playerStatus, ProcessesManager processesManager, AnalyticsRaft analytics,
            ScoreItemsForGameOver scoreItemsForGameOver,
            HealthRegenerationSettings healthRegenerationSettings)
        {
            _containers = containers;
            _builder = builder;
            _dataService = dataService;
            _constructions = constructions;
            _startIngredients = startIngredients;
            // Counting from construction puts the first autosave about 15 seconds after the
            // manager is created.
            _previous = Time.realtimeSinceStartup;
            _statisticsAdd = statisticsAdd;
            _statisticsInc = statisticsInc;
            _statisticsManager = statisticsManager;
            _statusesSettings = statusesSettings;
            _questManager = questManager;
            _interactable = interactable;
            _tutorialStepDone = tutorialStepDone;
            _levelManager = levelManager;
            _observerManager = observerManager;
            _worldTimeManager = worldTimeManager;
            _playerManager = playerManager;
            _unLoadLevel = unLoadLevel;
            _eventsManager = eventsManager;
            _pause = pause;
            _processesManager = processesManager;
            _analytics = analytics;
            _levels = levels;
            _playerStatus = playerStatus;
            _regionQuestLine = regionQuestLine;
            _scoreItemsForGameOver = scoreItemsForGameOver;
            _healthRegenerationSettings = healthRegenerationSettings;

            // This is a static event, so Dispose unsubscribes from it when the level unloads.
            Installers.SurvivalInstaller.OnQuit += SurvivalInstallerOnOnQuit;

            _worldTime = _observerManager.GetObserver<float>("WorldTime");
            _totalPlayerTime = _observerManager.GetObserver<float>("TotalPlayerTime");

            // Unloading the level saves once more through Dispose.
            _unLoadLevel.Listen(Dispose);
            _pause.Listen(OnPause);
        }

        private void OnPause(bool paus)
        {
            // Moving the mark 15 seconds back lets the next Tick pass its check at once, so both
            // pausing and resuming force an autosave. Example: at 100 s the mark becomes 85, and a
            // tick at 100.02 s sees 15.02 > 15.
            _previous = Time.realtimeSinceStartup - 15;
        }

        private void Dispose()
        {
            Save();
            _unLoadLevel.Unlisten(Dispose);
            _pause.Unlisten(OnPause);
            Installers.SurvivalInstaller.OnQuit -= SurvivalInstallerOnOnQuit;
        }

        private void SurvivalInstallerOnOnQuit()
        {
            Save();
        }

        public PlayerJson GetPlayer()
        {
            return _playerJson;
        }

        public void Save()
        {
            // After a game over nothing was loaded, so nothing is written over the saved data.
            if (_isGameOver) return;
            _builder.Save();
            // In the Game scene, the stored position is not the player's transform but a free spot
            // the builder reports, lifted one unit. Without a Movement object in the scene, the
            // method returns before the vitals are copied.
            if (SceneManager.GetActiveScene().name == "Game")
            {
                Survival.Views.Movement survivalManager = Object.FindObjectOfType<Survival.Views.Movement>();
                if (survivalManager == null) return;
                if (EventQuestStarter.TutorialDone) _builder.SaveTutorial();
                _playerJson.Position = _builder.GetFreeSectionAir(Air.Ground, Air.Center);
                _playerJson.Position += Vector3.up;
            }

            // Current value and alert step of each vital go into the save; only Hunger and Thirst
            // timers are copied.
            _playerJson.Health.Value = _playerStatus.Health.Value;
            _playerJson.Hunger.Value = _playerStatus.Hunger.Value;
            _playerJson.Thirst.Value = _playerStatus.Thirst.Value;
            _playerJson.Health.Step = _playerStatus.Health.CurrentAlertStep;
            _playerJson.Hunger.Step = _playerStatus.Hunger.CurrentAlertStep;
            _playerJson.Thirst.Step = _playerStatus.Thirst.CurrentAlertStep;
            _playerJson.Hunger.AdvTimer = _playerStatus.Hunger.TimerAdv;
            _playerJson.Thirst.AdvTimer = _playerStatus.Thirst.TimerAdv;
            _playerJson.Hunger.Timer = _playerStatus.Hunger.Timer;
            _playerJson.Thirst.Timer = _playerStatus.Thirst.Timer;
            _playerJson.CurrentWorldTime = _worldTime.Value;
            _playerJson.TotalPlayerTime = _totalPlayerTime.Value;
            _playerManager.Save();
            _statisticsManager.SaveLocal();
            _dataService.SetString("Save.Version", Application.version);
            // Any Save, not just an autosave, restarts the 15-second wait.
            _previous = Time.realtimeSinceStartup;
        }

        public void Load()
        {
            _pause.Fire(false);

            // The player data is read before the new-player test, so NewGame and Video respawns
            // clear all running processes first.
            _playerJson = _playerManager.GetPlayerJson();

            if (_playerJson != null)
            {
                if (_playerJson.RespawnType == RespawnType.NewGame || _playerJson.RespawnType == RespawnType.Video)
                {
                    _processesManager.RemoveAllProcesses();
                }
            }

            // Create builds a fresh run, and the immediate Save persists it.
            if (_playerManager.IsNewPlayer)
            {
                Create();
                if (EventQuestStarter.TutorialDone) _builder.LoadTutorial();
                Save();
            }
            else
            {
                _playerJson = _playerManager.GetPlayerJson();
                if (_playerJson.IsDie == false)
                {
                    Loading();
                    // A restored player keeps no pending respawn choice.
                    _playerJson.RespawnType = RespawnType.None;
                }
                else
                {
                    switch (_playerJson.RespawnType)
                    {
                        case RespawnType.None:
                            // Dead with no respawn choice means the run is over. Returning here
                            // skips SetTime and leaves vitals unloaded, so saving stops.
                            _isGameOver = true;
                            _levelManager.LoadScene("GameOver");
                            return;
                        default:
                            // Any respawn type other than None revives the player through Respawn.
                            Respawn();
                            break;
                    }
                }

                // Reached by both the restored and the respawned player; the new-player branch
                // sets time inside Create.
                _worldTimeManager.SetTime(_playerJson);
            }
        }

        private void Loading()
        {
            _statisticsInc.Fire("player.gameLaunch");
            if (SceneManager.GetActiveScene().name == "Game")
            {
                Survival.Views.Movement survivalManager = Object.FindObjectOfType<Survival.Views.Movement>();
                survivalManager.transform.position = _playerJson.Position;
            }

            // Maximum health is looked up in the level table by the saved level before any value
            // is applied.
            _playerStatus.Health.Maximum = _levels.Levels[_playerJson.Level].HitPoints;
            _playerStatus.Health.Regenerate = _healthRegenerationSettings.GetAmountRegeneration();
            // A zero health in the save is treated as a fresh start: full health and the
            // configured start hunger and thirst. Example: a maximum of 100 restores health to
            // 100.
            if (_playerJson.Health.Value == 0)
            {
                _playerJson.Health.Value = _playerStatus.Health.Maximum;
                _playerJson.Hunger.Value = _playerStatus.Hunger.Start;
                _playerJson.Thirst.Value = _playerStatus.Thirst.Start;
            }

            _playerStatus.Health.SetValue(_playerJson.Health.Value);
            _playerStatus.Hunger.SetValue(_playerJson.Hunger.Value);
            _playerStatus.Thirst.SetValue(_playerJson.Thirst.Value);
            _playerStatus.Hunger.Timer = _playerJson.Hunger.Timer;
            _playerStatus.Thirst.Timer = _playerJson.Thirst.Timer;
            _playerStatus.Health.CurrentAlertStep = _playerJson.Health.Step;
            _playerStatus.Hunger.CurrentAlertStep = _playerJson.Hunger.Step;
            _playerStatus.Thirst.CurrentAlertStep = _playerJson.Thirst.Step;
            // A stored ad timer of zero or less is replaced by a full period.
            _playerStatus.Hunger.TimerAdv = _playerJson.Hunger.AdvTimer > 0
                ? _playerJson.Hunger.AdvTimer
                : _playerStatus.Hunger.Period;
            _playerStatus.Thirst.TimerAdv = _playerJson.Thirst.AdvTimer > 0
                ? _playerJson.Thirst.AdvTimer
                : _playerStatus.Thirst.Period;
            _builder.Load();
            _regionQuestLine.Load();
            _interactable.Load();

            // A run without a LotteryBox gets one placed at x 0 and the saved position's z cut to
            // an int. For example, z 3.7 gives row 3 and grid Y 15 + 2 * 3 = 21.
            if (_builder.IsBuild("LotteryBox"))
            {
                return;
            }

            Construction box = _constructions.Find("LotteryBox");
            CreateBuilding(box, 0, (int) _playerJson.Position.z, Air.Center);
        }

        private void Respawn()
        {
            var type = _playerJson.RespawnType;

            // The death event goes out with the player's choice before Respawn clears it.
            _analytics.SendDeathEvent(_playerJson.Death, type);

            var respawn = _statusesSettings.GetRespawn(type);
            _playerStatus.Health.Maximum = _levels.Levels[_playerJson.Level].HitPoints;
            _playerStatus.Health.Regenerate = _healthRegenerationSettings.GetAmountRegeneration();
            // Health is a fraction of the maximum, truncated by the cast: 0.75 of 99 gives 74.25
            // and then 74. Hunger and thirst take the respawn values as they are.
            int health = (int) (respawn.Health * _playerStatus.Health.Maximum);
            _playerStatus.Health.SetValue(health);
            _playerStatus.Hunger.SetValue(respawn.Hunger);
            _playerStatus.Thirst.SetValue(respawn.Thirst);
            _playerStatus.Hunger.Timer = 0;
            _playerStatus.Thirst.Timer = 0;
            _playerStatus.Thirst.TimerAdv = _playerStatus.Thirst.Period;
            _playerStatus.Hunger.TimerAdv = _playerStatus.Hunger.Period;
            // The death flag and the respawn choice are cleared before Save at the end, so the next
            // launch resumes normally.
            _playerJson.IsDie = false;
            _playerJson.RespawnType = RespawnType.None;
            _builder.Load();
            _regionQuestLine.Load();
            _interactable.Load();

            // Clearing runs before LoadSavedItems, so starting and saved items fill the cells that
            // the respawn emptied.
            ClearAfterRespawn(type);
            LoadSavedItems();
            _statisticsInc.Fire("player.gameLaunch");

            Save();
        }

        private void ClearAfterRespawn(RespawnType type)
        {
            // Only Free and Video clear items, Free through both the inventory and the chest
            // calls; any other type keeps them. The three run statistics are reset for every type.
            switch (type)
            {
                case RespawnType.Free:
                    _scoreItemsForGameOver.ClearAllThingsInventory();
                    _scoreItemsForGameOver.ClearAllThingsChest();
                    break;
                case RespawnType.Video:
                    _scoreItemsForGameOver.ClearAfter5CellsInventory();
                    break;
            }

            _statisticsManager.ClearLocalEntry("player.gameTime");
            _statisticsManager.ClearLocalEntry("player.enemyKills");
            _statisticsManager.ClearLocalEntry("resource.collected.all");
        }

        private void LoadSavedItems()
        {
            CellContainer belt = _containers.Cell(new Settings() {Uid = "Belt", Size = 5});
            CellContainer backpack = _containers.Cell(new Settings() {Uid = "Backpack", Size = 15});

            // Items go into the backpack's empty cells from the first one onward. Once none is
            // left, the rest are not put.
            int emptyPass = 0;
            // Example for this scan: backpack cells 0 to 2 filled and cell 3 empty give emptyPass
            // 3. With no empty cell it stays 0, and NextEmpty then reports none.
            for (var i = 0; i < backpack.Storage.Cells.Length; i++)
            {
                var cell = backpack.Storage.Cells[i];
                if (cell.Thing == null)
                {
                    emptyPass = i;
                    break;
                }
            }

            foreach (var ingredient in _startIngredients.Backpack)
            {
                if (NextEmpty(backpack, ref emptyPass))
                    backpack.Put(emptyPass++, ingredient.Thing, ingredient.Amount);
            }

            // Belt start items are put by their index in the list, starting at cell 0.
            for (var index = 0; index < _startIngredients.Belt.Length; index++)
            {
                var ingredient = _startIngredients.Belt[index];
                belt.Put(index, ingredient.Thing, ingredient.Amount);
            }

            // SavedItems is reset to an empty list; carried-over items are read from the stored
            // data instead.
            _playerJson.SavedItems = new List<Ingredient>();
            var data = _playerManager.LoadData();
            if (data == null) return;

            // Level and name are restored only when saved items exist, while the dublon count is
            // copied whenever data was found.
            if (data.SavedItems != null)
            {
                _playerJson.Level = data.Level;
                _playerJson.Name = data.Name;
                foreach (var item in data.SavedItems)
                {
                    // Items on the excluded list are skipped before an empty cell is looked for,
                    // so they never use up a cell.
                    if (UnnecessaryThing(item.Thing.Uid) == false && NextEmpty(backpack, ref emptyPass))
                        backpack.Put(emptyPass++, new ThingType(item.Thing.Uid), item.Amount);
                }
            }

            _playerJson.Dublon = data.Dublon;
        }

        /// <summary>
        /// Moves index on to the first empty backpack cell at or after it. False when none is left.
        /// </summary>
        private static bool NextEmpty(CellContainer backpack, ref int index)
        {
            while (index < backpack.Storage.Cells.Length && backpack.Storage.Cells[index].Thing != null) index++;
            return index < backpack.Storage.Cells.Length;
        }

        /// <summary>
        /// Exact, case-sensitive match against a fixed uid list; matching saved items are not
        /// carried over.
        /// </summary>
        private bool UnnecessaryThing(string uid)
        {
            string[] things =
            {
                "PumpkinSeed", "Candle", "Pumpkin", "ChristmasToyStar", "ChristmasToyRed", "ChristmasToyYellow",
                "ChristmasToyBlue", "TreeCone", "Garland"
            };
            foreach (var thing in things)
            {
                if (thing == uid) return true;
            }

            return false;
        }

        /// <summary>
        /// Runs each frame. Once more than 15 real seconds have passed since the last mark, it adds
        /// 15 to the game-time statistic and saves. Example: with the mark at 100 s, a tick at
        /// 115.01 s saves; the amount added is 15 even if a longer stall passed.
        /// </summary>
        public void Tick()
        {
            if (!_isGameOver && Time.realtimeSinceStartup - _previous > 15)
            {
                _statisticsAdd.Fire("player.gameTime", 15);
                Save();
                SaveUseAtlases();
            }
        }

        private void SaveUseAtlases()
        {
        }

        /// <summary>
        /// Places one construction from grid coordinates: the section grid uses 15 + 2 *
        /// coordinate, while the world position uses the coordinate itself. Example: xPos 2 and
        /// zPos 1 give X 19, Y 17 and position (2, 0, 1).
        /// </summary>
        private void CreateBuilding(Construction f, int xPos, int zPos, Air orientation)
        {
            _builder.Create(new Section()
                {
                    // Uid создаем сами в этом классе
                    Uid = System.Guid.NewGuid().ToString(), Element = f.Uid,
                    X = 15 + 2 * xPos, Y = 15 + 2 * zPos, Z = 0,
                    Position = new Vector3(xPos, 0, zPos), Orientation = orientation,
                }, f);
        }

        /// <summary>
        /// Loads the builder, then lays a 3 by 3 block of ground foundations at x and z 0 to 2
        /// (grid cells 15, 17 and 19). It then puts the LotteryBox with Center orientation at (0,
        /// 2).
        /// </summary>
        private void CreateStartingRaft()
        {
            Construction f = _constructions.Find("ThatchFoundation");
            _builder.Load();
            for (int j = 0; j < 3; j++)
            {
                for (int i = 0; i < 3; i++)
                {
                    CreateBuilding(f, j, i, Air.Ground);
                }
            }

            Construction box = _constructions.Find("LotteryBox");
            CreateBuilding(box, 0, 2, Air.Center);
        }

        private void Create()
        {
            _interactable.Clear();
            _eventsManager.Clear();
            _statisticsManager.ClearLocal();
            // Quests are cleared and the previous level kept only when an earlier player record
            // exists; otherwise level 0 sets maximum health.
            if (_playerJson != null) _questManager.Clear();
            _regionQuestLine.Load();
            int level = 0;
            // The level is read before Create replaces _playerJson.
            if (_playerJson != null) level = _playerManager.GetPlayerJson().Level;
            _playerJson = _playerManager.Create();
            _playerStatus.Health.Maximum = _levels.Levels[level].HitPoints;
            _playerStatus.Health.Regenerate = _healthRegenerationSettings.GetAmountRegeneration();
            _playerStatus.Health.SetValue(_playerStatus.Health.Maximum);
            _playerStatus.Hunger.SetValue(_playerStatus.Hunger.Start);
            _playerStatus.Thirst.SetValue(_playerStatus.Thirst.Start);
            _playerJson.Health = new Status() {Step = 0};
            _playerJson.Hunger = new Status() {Step = 0};
            _playerJson.Thirst = new Status() {Step = 0};

            _playerStatus.Hunger.Timer = 0;
            _playerStatus.Thirst.Timer = 0;
            _playerStatus.Hunger.TimerAdv = _playerStatus.Hunger.Period;
            _playerStatus.Thirst.TimerAdv = _playerStatus.Thirst.Period;
            LoadSavedItems();
            _worldTimeManager.SetTime(_playerJson);
            CreateStartingRaft();
            double gameLaunch = _statisticsManager.Get("player.gameLaunch");
            // Starting money applies only on the first launch ever: a zero local launch count and
            // no global launch entry. A non-negative NewGameManager.Money is used once and then
            // reset to -1; otherwise the configured start dublons are used.
            if (gameLaunch == 0 && _statisticsManager.GetGlobalEntry("player.gameLaunch") == null)
            {
                if (NewGameManager.Money < 0)
                {
                    _playerJson.Dublon = _startIngredients.StartDublons;
                }
                else
                {
                    _playerJson.Dublon = NewGameManager.Money;
                    NewGameManager.Money = -1;
                }

                StatisticEntry dt = _statisticsManager.GetGlobalEntry("player.gameLaunch");
                if (dt != null && dt.Count > 0)
                {
                    DOVirtual.DelayedCall(.5f, () => { _tutorialStepDone.Fire("Look"); });
                }
            }

            // The launch count is raised after the first-launch test, so that test sees the count
            // from before this run.
            _statisticsInc.Fire("player.gameLaunch");
        }
    }
}
