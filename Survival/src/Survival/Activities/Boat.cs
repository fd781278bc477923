/*
 * Defines a boat activity that never offers itself, since IsActual returns false whether or not
 * the screen state is NOTHING. Its only effect is Act, which fires an open signal for an alert
 * popup with a string argument. Transitions is created by injection and gets that signal once from
 * the windows controller. Settings is serializable data that pairs a ray-cast layer and a default
 * distance with a list of upgrade levels, each holding a distance and a speed.
 */
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Construct.Components;
using Survival.Components;
using Survival.Helpers;
using Survival.Signals;
using Survival.Windows;
using UnityEngine;
using Zenject;

namespace Survival.Activities
{
    /// <summary>
    /// The boat action. IsActual always returns false, and Act only opens a no-internet popup.
    /// </summary>
    public class Boat : IActivity
    {
        private UIBoatComponent _current;
        private readonly Settings _settings;
        private readonly Caster _caster;
        private readonly Transitions _transitions;
        private bool _isCheck;

        public Boat(Settings settings, Caster caster, Transitions transitions)
        {
            _settings = settings;
            _caster = caster;
            _transitions = transitions;
        }

        public string Icon { get { return "function_icon_06"; } }

        public int Priority { get { return 500; } }

        public bool IsActual(ScreenState state)
        {
            if (state != ScreenState.NOTHING)
            {
                return false;
            }
      
            return false;
        }

        public void Act()
        {
            // The string is passed to the popup as its argument.
            _transitions.NoInternet.Fire("NoINternet");
        }

        public bool Check()
        {
            return _isCheck;
        }

        /// <summary>
        /// Gets the signal once, when it is injected, so Act only has to fire it.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<AlertAttentionPopupManager, string> NoInternet;
  

            [Inject]
            public Transitions(WindowsController window)
            {
                NoInternet = window.Window<AlertAttentionPopupManager, string>();
            }
        }

        /// <summary>
        /// Serializable, so Unity can store the fields and edit them in the inspector, including
        /// the nested upgrade entries.
        /// </summary>
        [System.Serializable]
        public class Settings
        {
            [System.Serializable]
            public class BoatUpgrade
            {
                public int Level;
                public int Distance;
                public float Speed;
            }

            public LayerMask RayCastLayer;
            public BoatUpgrade[] Upgrades; 
            /// <summary>
            /// This default of 2 applies only to new instances. Serialized data replaces it.
            /// </summary>
            public float Distance = 2f;
        }
    }
}
