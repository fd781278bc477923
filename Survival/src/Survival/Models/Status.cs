/*
 * Tracks one stat value whose tuning comes from a serializable Settings record. Update must run
 * each frame: it drains the value on a timer and, at zero, reports damage through the single
 * callback set by Listen. The Maximum and regeneration setters write through to the Settings
 * object, so anything else holding that object sees the change.
 */
using System;
using UnityEngine;

namespace Survival.Models
{
    [Serializable]
    public class Status
    {
        [Serializable]
        public class Settings
        {
            public string Uid;
            public bool Limit;
            public int Maximum;
            public int Start;
            public int Decreasing;
            public float Delay;
            public float PeriodAdv;
            public int Damage;
            public float DelayDamage;
            public int RegenerateValue;
            public float RegeneratePeriod;
            public Gradient Gradient;
            public int[] Alerts;
        }
        
        private readonly Settings _settings;
        private Action<string, int> _onDamage;
        public int CurrentAlertStep;
        public float TimerAdv;
        public float Timer;
        private bool _isPause;
        /// <summary>
        /// Time.time before which no further damage is reported.
        /// </summary>
        private float _nextTimeDamage;
        

        public Status(Settings settings)
        {
            _settings = settings;
        }

        public string Uid => _settings.Uid;
        public int Value { get; private set; }
        public float Period => _settings.PeriodAdv;
        public float Delay => _settings.Delay;
        public int Start => _settings.Start;
        public int Maximum
        {
            get => _settings.Maximum;
            set => _settings.Maximum = value;
        }
        public int Regenerate
        {
            get => _settings.RegenerateValue;
            set => _settings.RegenerateValue = value;
        }
        public float RegeneratePeriod
        {
            get => _settings.RegeneratePeriod;
            set => _settings.RegeneratePeriod = value;
        }
        /// <summary>
        /// Can also be true above Maximum when Limit is off or SetValue was used.
        /// </summary>
        public bool IsMaximum => Value >= Maximum;

        /// <summary>
        /// Only one callback is held; a new one replaces the earlier one.
        /// </summary>
        public void Listen(Action<string, int> onDamage)
        {
            _onDamage = onDamage;
        }

        public void Unlisten()
        {
            _onDamage = null;
        }

        /// <summary>
        /// Above zero, the value drops by Decreasing every Delay seconds. At zero, Damage is
        /// reported at most once every DelayDamage seconds. Nothing changes while paused.
        /// </summary>
        public void Update()
        {
            if (_isPause) return;
            if (Value > 0)
            {
                Timer += Time.deltaTime;
                if (Timer >= _settings.Delay)
                {
                    Decrease(_settings.Decreasing);
                    Timer = 0;
                }
            }
            else
            {
                // Also brings a negative value set through SetValue back to zero.
                Value = 0;
                if (_nextTimeDamage < Time.time)
                {
                    _onDamage?.Invoke(Uid, _settings.Damage);
                    _nextTimeDamage = Time.time + _settings.DelayDamage;
                }
            }
        }

        public void OnPause(bool onPause)
        {
            _isPause = onPause;
        }

        public void SetValue(int value)
        {
            // Sets the value without clamping, unlike Change.
            Value = value;
        }

        public void Change(int amount)
        {
            // With Limit on and Maximum 100, a value of 95 changed by 10 becomes 100, and changed
            // by -200 becomes 0. With Limit off only the lower bound applies.
            Value = Mathf.Clamp(Value + amount, 0, _settings.Limit ? Maximum : Int32.MaxValue);
        }

        private void Decrease(int amount)
        {
            // Zero or negative amounts are ignored, so a negative Decreasing never raises the
            // value.
            if (amount > 0)
            {
                Change(-amount);
            }
        }

        public float Normalized()
        {
            // Fraction of Maximum without clamping: 30 of 120 gives 0.25.
            return (float)Value / Maximum;
        }

        public Color CurrentColor()
        {
            return _settings.Gradient.Evaluate(Normalized());
        }

        public float CurrentAlertNormilized()
        {
            // Alerts hold percentages, so an entry of 20 at CurrentAlertStep gives 0.2.
            return _settings.Alerts[CurrentAlertStep] / 100f;
        }
    }
}
