using System;
using UnityEngine;
using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// Walks the player to the target until within the distance, waits the delay, then calls back.
    /// </summary>
    public class AutoMove : Signal<Transform, float, float, Action, AutoMove>
    {
    }
}
