/*
 * Moves the boat toward a target with a tween that lasts distance divided by Speed, and for the
 * same time pushes the scene's WaterMove along the travel direction. While the boat is moving, the
 * player's position is held just above the hull, both at the start of Swim and in every Update.
 * Stop runs when the tween completes or when a caller invokes it; it kills the tweens and halts
 * the water. Every frame the player is also turned toward the last target.
 */
using DG.Tweening;
using Other;
using Survival.Controllers;
using UnityEngine;
using Zenject;

namespace DefaultNamespace.Survival.Islands.View
{
    public class Boat : MonoBehaviour
    {
        public float Speed;

        private WaterMove _waterMove;
        
        [Inject] private MovementController _movement;

        private bool _isSwim;

        private Vector3 _position;
        
        public void Swim(Vector3 position, float distance)
        {
            _isSwim = true;
            // Lifting the player by 0.75 places them above the hull; Update repeats this offset
            // each frame while _isSwim is set.
            _movement.SetPosition(gameObject.transform.position + new Vector3(0, 0.75f, 0));
            // The duration is distance / Speed, so 30 units at Speed 5 takes 6 seconds; Speed must
            // be positive for a finite duration.
            gameObject.transform.DOMove(position, distance / Speed)
                .SetEase(Ease.InSine)
                .OnComplete(Stop);
            AccelerationWaterSpeed(position, distance);
            _position = position;
        }

        private void AccelerationWaterSpeed(Vector3 to, float distance)
        {
            if (!GetWater())
            {
                return;
            }
            // The direction is scaled by 1000, and the water runs for the same duration as the
            // boat tween.
            _waterMove.Move((to - transform.position).normalized * 1000, distance / Speed);
        }

        private bool GetWater()
        {
            // A found WaterMove is cached, and the scene search is repeated on each call until one
            // exists.
            if (_waterMove == null)
            {
                _waterMove = FindObjectOfType<WaterMove>();
            }

            return _waterMove != null;
            
        }

        public void Stop()
        {
            _isSwim = false;
            gameObject.transform.DOKill();
            if (!GetWater())
            {
                return;
            }

            _waterMove.Stop();
        }

        public void Pause()
        {
            gameObject.transform.DOPause();
        }

        public void Resume()
        {
            gameObject.transform.DOPlay();
        }

        private void Update()
        {
            if (isActiveAndEnabled)
            {
                // Before the first Swim, _position is the zero vector.
                _movement.LookAt(_position);    
            }
            
            if (!_isSwim)
            {
                return;
            }
            _movement.SetPosition(gameObject.transform.position + new Vector3(0, 0.75f, 0));
        }
    }
}
