/*
 * Player activity whose relevance follows the Swimming signal: IsActual reports the last value the
 * signal delivered. Act only logs and Check returns false, so the activity is shown but performs
 * nothing.
 */
using Survival.Signals;
using Survival.Windows;

namespace Survival.Activities
{
    public class Swimming : IActivity
    {
        private readonly Survival.Signals.Swimming _onSwimming;

        private bool _isSwim;
        
        public Swimming(Survival.Signals.Swimming onSwimming)
        {
            _onSwimming = onSwimming;
            // Subscribes for the object's lifetime; no unsubscribe is made here.
            _onSwimming.Listen(OnSwimming);
        }

        private void OnSwimming(bool isSwim)
        {
            _isSwim = isSwim;
        }

        public string Icon => "icon-empty";
        /// <summary>
        /// Fixed priority that callers compare against other activities.
        /// </summary>
        public int Priority => 990;
        public bool IsActual(ScreenState state)
        {
            return _isSwim;
        }

        public void Act()
        {
            D.Log("Does nothing");
        }

        public bool Check()
        {
            return false;
        }
    }
}
