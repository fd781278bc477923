/*
 * Defines a spear activity that takes part when the screen state is NOTHING and the selected cell
 * holds a Spear thing. IsActual draws the arms and copies range, damage and attack time from the
 * Weapon base's model into fields. Check casts a ray from the screen centre and records an
 * Enemy-tagged collider. Press starts a game timer and gives Hit to Arms as the swing callback.
 * EndAttack clears the timer id when EndGameTimer reports that same id, which allows the next
 * swing. IsActual must run before Press, and Check before the hit lands.
 */
using Acme.Utils;
using Containers.Controllers;
using Containers.Models;
using DamageSystem;
using Other;
using Setting.Models;
using Survival.Models;
using Survival.Weapon.Models;
using Survival.Windows;
using Things.Enums;
using Things.Models;
using UnityEngine;
using Statistics.Signals;

namespace Survival.Activities
{
    /// <summary>
    /// The spear action, which only hits enemies. Its stats are cached per selected cell and spear.
    /// </summary>
    public class Spear : Weapon, IActivityLerp
    {
        private readonly StackContainer _container;

        private Cell _selected;
        private readonly Arms _arms;

        private readonly GameSettings _settings;
        private readonly StatisticsAdd _statisticsAdd;
        private readonly DamageManager _damageManager;
        private readonly GameTimer _gameTimer;
        private readonly Installers.EndGameTimer _endGameTimer;
        /// <summary>
        /// 0 means no swing is running. Any other value is the id from StartWithoutSave, which
        /// EndAttack compares against.
        /// </summary>
        private int _timerId;
        private float _timeForAttack;
        private float _range;
        private float _damageMin;
        private float _damageMax;
        /// <summary>
        /// Default objects are in the mask too, so a Default collider in front of an enemy stops
        /// the ray and Check fails.
        /// </summary>
        private int _layerMask;
        private Collider _coll;
        private bool _isCheck;
        private WeaponModel _model;
        private bool _isUse;
        /// <summary>
        /// The cell whose spear stats are cached in the fields below.
        /// </summary>
        private Cell _alreadySelected;

        public Spear(StackContainer container, Arms arms, ArmsData armsData, AudioPlayer audioPlayer, GameSettings settings, DamageManager damageManager, StatisticsAdd statisticsAdd, GameTimer gameTimer, Installers.EndGameTimer endGameTimer) : base(armsData, audioPlayer)
        {
            _container = container;
            _arms = arms;
            _settings = settings;
            _statisticsAdd = statisticsAdd;
            _damageManager = damageManager;
            _gameTimer = gameTimer;
            _endGameTimer = endGameTimer;
            _endGameTimer.Listen(EndAttack);
            _layerMask = LayerMask.GetMask("Enemy", "Default");
        }

        public string Icon { get { return "function_icon_04"; } }
        public int Priority { get { return 600; } }

        public bool IsActual(ScreenState state)
        {
            if (state != ScreenState.NOTHING)
            {
                // The selection is cleared only on leaving the NOTHING state, and the result is
                // false either way.
                if (_selected == null)
                    return false;

                _selected = null;
                return false;
            }

            _selected = _container.Selected();
            var actual = _selected != null && _selected.Thing != null && _selected.Thing.Use == ThingUse.Spear;
            if(!actual) return false;
            _arms.Draw(_selected.Thing.Uid, _selected.Thing.Use);

            // The same spear in the same cell as last time skips the reload, so the statistic fires
            // only when the selection changes.
            if (_alreadySelected == _selected && _model.Uid == _selected.Thing.Uid.Uid) return true;
            // The first actual call always gets here: _alreadySelected starts null, so the &&
            // stops before _model is read.
            _alreadySelected = _selected;
            // Counts how often a spear was picked, not how often it was used.
            _statisticsAdd.Fire("player.get.spear", 1);

            UpdateAudioData(_selected.Thing.Uid.Uid);
            _model = GetWeapon(_selected.Thing.Uid.Uid);
            _range = _model.Range;
            _damageMin = _model.MinDamage;
            _damageMax = _model.MaxDamage;
            _timeForAttack = _model.TimeForAttack;
   
            return actual;
        }

        public void Act()
        {
            Press();
        }

        public bool Check()
        {
            var ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width * .5f, Screen.height * .5f, 0f));
            RaycastHit hit;
            // Uses the _range cached by IsActual. Before any spear has loaded it is 0, so the ray
            // reaches nothing.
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
            // The hit uses the target from the last Check, so Check must run before the swing
            // resolves.
            if (_isCheck)
            {
                // The float overload includes both ends, so a minimum of 10 and a maximum of 20
                // can give anything from 10 to 20.
                var damage = UnityEngine.Random.Range(_damageMin, _damageMax);
                if (_coll != null)
                {
                    _damageManager.DoDamage(_coll.gameObject, damage);
                    // Durability drops by 1 only when the recorded collider still exists.
                    _selected.UseItem(1);
                    PlayRandomActionAudio();
                }
            }
        }

        public bool IsUse()
        {
            return _isUse;
        }

        private void EndAttack(int id)
        {
            // Timers with other ids are ignored, so only this spear's own swing clears the lock.
            if (id == _timerId)
            {
                _timerId = 0;
            }
        }

        public float Press()
        {
            _isUse = true;
            // A running attack timer blocks new swings until EndAttack resets the id to 0.
            if (_timerId == 0)
            {
                _timerId = _gameTimer.StartWithoutSave(_timeForAttack);
                // Arms decides when Hit runs, so the damage lands after Press returns.
                _arms.UseWeapon(Hit, PlayRandomInAudio);
            }

            return 0.0f;
        }

        public void Release()
        {
            // Only clears the flag. A swing in progress still resolves, and its timer still ends.
            _isUse = false;
        }

        public void NotActual()
        {
            _isUse = false;
        }
    }
}
