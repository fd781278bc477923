/*
 * Fallback activity: IsActual accepts every screen state, Act only writes a log line, and Check
 * always returns false.
 */
using Survival.Windows;
using UnityEngine;

namespace Survival.Activities
{
    public class Nothing : IActivity
    {
        public string Icon { get { return "icon-empty"; } }

        public int Priority { get { return -999999; } }

        public bool IsActual(ScreenState state)
        {
            return true;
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
