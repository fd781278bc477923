using System.Collections.Generic;
using System.Linq;
using Installers;
using UnityEngine;
using Zenject;

namespace Acme.Utils
{
    /// <summary>
    /// Game-time timers: each fires EndGameTimer with its id when due, and a timer ended early by that signal is
    /// dropped.
    /// </summary>
    public class GameTimer : ITickable
    {
        private readonly EndGameTimer _endGameTimer;
        private readonly Dictionary<int, float> _ends = new Dictionary<int, float>();
        private int _lastId;

        public GameTimer(EndGameTimer endGameTimer)
        {
            _endGameTimer = endGameTimer;
            _endGameTimer.Listen(id => _ends.Remove(id));
        }

        public int StartWithoutSave(float seconds)
        {
            _ends[++_lastId] = Time.time + seconds;
            return _lastId;
        }

        public void Tick()
        {
            foreach (int id in _ends.Where(x => x.Value <= Time.time).Select(x => x.Key).ToList())
            {
                _endGameTimer.Fire(id);
            }
        }
    }
}
