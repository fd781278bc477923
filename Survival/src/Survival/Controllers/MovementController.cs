/*
 * Moves the player's Movement transform. SetPosition and LookAt act at once, while an AutoMove
 * signal stores a target that Tick walks toward each frame. Once within the given distance, the
 * stored delay counts down, then the target is cleared and the arrival action runs.
 */
using System;
using Survival.Signals;
using Survival.Views;
using UnityEngine;
using Zenject;

namespace Survival.Controllers
{
    /// <summary>
    /// Places and turns the player, and walks it on AutoMove.
    /// </summary>
    public class MovementController : ITickable
    {
        private const float SPEED = 4f;

        private readonly Movement _movement;
        private Transform _target;
        private float _distance;
        private float _delay;
        private Action _onArrive;

        public MovementController(Movement movement, AutoMove autoMove)
        {
            _movement = movement;
            autoMove.Listen(OnAutoMove);
        }

        public void SetPosition(Vector3 position)
        {
            _movement.transform.position = position;
        }

        public void LookAt(Vector3 point)
        {
            _movement.transform.LookAt(point);
        }

        /// <summary>
        /// A new AutoMove replaces any pending target, and the earlier onArrive then never runs.
        /// </summary>
        private void OnAutoMove(Transform target, float distance, float delay, Action onArrive)
        {
            _target = target;
            _distance = distance;
            _delay = delay;
            _onArrive = onArrive;
        }

        public void Tick()
        {
            if (_target == null)
            {
                return;
            }

            Vector3 position = _movement.transform.position;
            LookAt(_target.position);
            if ((_target.position - position).magnitude > _distance)
            {
                // MoveTowards caps each step at SPEED times deltaTime. At 60 fps that is about
                // 0.067 units, and it never overshoots.
                SetPosition(Vector3.MoveTowards(position, _target.position, SPEED * Time.deltaTime));
                return;
            }

            _delay -= Time.deltaTime;
            if (_delay <= 0)
            {
                // Clearing the target before the callback keeps a new AutoMove, started inside
                // onArrive, from being wiped.
                _target = null;
                _onArrive();
            }
        }
    }
}
