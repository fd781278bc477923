/*
 * Pickaxe activity. IsActual checks that the container's selected cell holds a PickAxe-use thing,
 * loads that weapon's range, damage bounds and attack time, and has Arms draw it. Press starts a
 * game timer for one attack and hands Hit to Arms as the swing callback. Hit first tries an island
 * resource within 2 units and otherwise damages the enemy that the last Check found. The end-timer
 * signal clears the stored timer id, which lets the next Press swing again, so swings are spaced
 * by TimeForAttack.
 */
using Acme.Utils;
using Containers.Controllers;
using Containers.Models;
using Other;
using Setting.Models;
using Statistics;
using Statistics.Signals;
using Survival.Interfaces;
using Survival.Islands.ResOnIsland;
using Survival.Models;
using Survival.Weapon.Models;
using Survival.Windows;
using Things.Enums;
using Things.Models;
using UnityEngine;
using DamageSystem;

namespace Survival.Activities
{
    public class PickAxe : Weapon, IActivityLerp, IUseActivity
    {
        private readonly StackContainer _container;

        private Cell _selected;
        private readonly Arms _arms;

        private readonly GameSettings _settings;
        private readonly DamageManager _damageManager;
        private readonly StatisticsAdd _statisticsAdd;
        private readonly GameTimer _gameTimer;
        private readonly SpawingResOnIslandManager.PickaxeHit _pickaxeHit;
        private readonly Installers.EndGameTimer _endGameTimer;
        private float _distance;
        private int _damage;
        private int _timerId;
        private float _timeForAttack;
        private float _range;
        private float _damageMin;
        private float _damageMax;
        private int _layerMask;
        private Collider _coll;
        private bool _isCheck;
        private WeaponModel _model;
        private bool _isUse;
        private Cell _alreadySelected;

        /// <summary>
        /// Listens for the end of attack timers from construction on; the mask limits Check's ray
        /// to the Enemy and Default layers.
        /// </summary>
        public PickAxe(StackContainer container, Arms arms, ArmsData armsData, AudioPlayer audioPlayer, GameSettings settings, DamageManager damageManager, StatisticsAdd statisticsAdd, GameTimer gameTimer, SpawingResOnIslandManager.PickaxeHit pickaxeHit, Installers.EndGameTimer endGameTimer) : base(armsData, audioPlayer)
        {
            _container = container;
            _arms = arms;
            _settings = settings;
            _damageManager = damageManager;
            _statisticsAdd = statisticsAdd;
            _gameTimer = gameTimer;
            _pickaxeHit = pickaxeHit;
            _endGameTimer = endGameTimer;
            _endGameTimer.Listen(EndAttack);
            _layerMask = LayerMask.GetMask("Enemy", "Default");
        }
        public string Icon { get { return "function_icon_04"; } }
        public int Priority { get { return 600; } }
        /// <summary>
        /// Weapon stats are re-read on every pass where the pickaxe is held, so switching between
        /// pickaxes updates range and damage.
        /// </summary>
        public bool IsActual(ScreenState state)
        {
            if (state != ScreenState.NOTHING)
            {
                if (_selected == null)
                    return false;

                _selected = null;
                return false;
            }

            _selected = _container.Selected();
            var actual = _selected != null && _selected.Thing != null && _selected.Thing.Use == ThingUse.PickAxe;
            if (actual)
            {
                _arms.Draw(_selected.Thing.Uid, _selected.Thing.Use);
                UpdateAudioData(_selected.Thing.Uid.Uid);
                _model = GetWeapon(_selected.Thing.Uid.Uid);
                _range = _model.Range;
                _damageMin = _model.MinDamage;
                _damageMax = _model.MaxDamage;
                _timeForAttack = _model.TimeForAttack;
            }
   
            return actual;
        }

        public void Act()
        {
            Press();
        }

        /// <summary>
        /// Same test as IsActual, but without drawing or loading stats; it still refreshes
        /// _selected, which UseWeapon relies on.
        /// </summary>
        public bool IsHand()
        {
            _selected = _container.Selected();
            return _selected != null && _selected.Thing != null && _selected.Thing.Use == ThingUse.PickAxe;
        }

        public void Use()
        {
            _arms.Use(_selected.Thing.Use, null);
        }

        public bool Check()
        {
            // Casts from the screen centre up to the weapon's range. The collider is kept even
            // when it is not an enemy, but only an Enemy tag sets _isCheck, which UseWeapon
            // requires before dealing damage.
            var ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width * .5f, Screen.height * .5f, 0f));
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, _range, _layerMask))
            {
                _coll = hit.collider;
                if (_coll != null && _coll.CompareTag("Enemy"))
                {
                    _isCheck = true;
                    return true;
                }
            }

            _isCheck = false;
            return false;
        }

        private void Hit()
        {
            // A resource hit ends the swing, so one blow never both collects a resource and
            // damages an enemy.
            if (PickResOnIsland()) return;
            UseWeapon();
        }

        private bool PickResOnIsland()
        {
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width * .5f, Screen.height * .5f, 0f));
            RaycastHit hit;
            // The resource ray uses a fixed 2-unit reach and its own layer, independent of the
            // weapon range.
            if (Physics.Raycast(ray, out hit, 2f, LayerMask.GetMask("ResOnIsland")))
            {
                var coll = hit.collider;
                if (coll != null)
                {
                    _pickaxeHit.Fire(coll.gameObject);
                    var spark = coll.GetComponentInChildren<Spark>();
                    if (spark != null)
                        spark.Show(hit.point);
                    return true;
                }
            }

            return false;
        }

        private void UseWeapon()
        {
            if (_isCheck)
            {
                // Float range including both ends: with MinDamage 10 and MaxDamage 20, any value
                // from 10 to 20 can be dealt. UseItem(1) on the selected cell is called only when
                // damage is dealt.
                var damage = UnityEngine.Random.Range(_damageMin, _damageMax);
                if ( _coll != null)
                {
                    _damageManager.DoDamage(_coll.gameObject, damage);
                    PlayRandomActionAudio();
                    _selected.UseItem(1);
                }
            }
        }

        public bool IsUse()
        {
            return _isUse;
        }

        /// <summary>
        /// Timer ids from other users of the same signal are ignored; only the pickaxe's own timer
        /// re-arms Press.
        /// </summary>
        private void EndAttack(int id)
        {
            if (id == _timerId)
            {
                _timerId = 0;  
            }
        }

        /// <summary>
        /// Repeated Press calls while _timerId is non-zero only keep _isUse set; a new swing starts
        /// after EndAttack resets the id. Always returns 0.
        /// </summary>
        public float Press()
        {
            _isUse = true;
            if (_timerId == 0)
            {
                _timerId = _gameTimer.StartWithoutSave(_timeForAttack);
                _arms.UseWeapon(Hit, PlayRandomInAudio);
            }

            return 0.0f;
        }

        public void Release()
        {
            _isUse = false;
        }

        public void NotActual()
        {
            _isUse = false;
        }
    }
}
