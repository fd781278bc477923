/*
 * Shows a black overlay and fires its "Action" animator trigger, then runs a callback once
 * _timeToCreateBoat seconds of real time have passed. In start mode the overlay stays until
 * _timeToEnd, then hides and activates the swim window. Deadlines use Time.realtimeSinceStartup,
 * so time scale and pauses do not stretch them, and a deadline of zero means nothing is scheduled.
 */
using System;
using Acme.Gui;
using DefaultNamespace.Survival.Islands.View.Windows.View;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace DefaultNamespace.Survival.Islands.View
{
    public class Shading : MonoBehaviour
    {
        [SerializeField] private float _timeToCreateBoat;
        [SerializeField] private float _timeToEnd;
        
        [Inject] private SwimIslandWindow _swimWindow;

        private Animator _animator;
        private Action _action;
        private Image _image;
        private float _actionTime;
        private float _endTime;
        private bool _showOnStart;

        private void Start()
        {
            _animator = GetComponent<Animator>();
            // Reparenting under the HUD controller keeps the overlay inside the HUD canvas.
            transform.parent = FindObjectOfType<UIHudController>().transform;
        }

        public void ShowShading(Action action, bool onStart)
        {
            if (_image == null)
            {
                _image = GetComponent<Image>();
            }

            // Resetting to transparent black means each showing starts from a clear overlay rather
            // than from the last animated colour.
            _image.color = new Color(0, 0, 0, 0);
            
            gameObject.SetActive(true);
            // Moving to the last sibling draws the overlay above the other HUD elements.
            transform.SetAsLastSibling();
            _action = action;
            _actionTime = Time.realtimeSinceStartup + _timeToCreateBoat;
            if (onStart)
            {
                _endTime = Time.realtimeSinceStartup + _timeToEnd;
            }

            _showOnStart = onStart;

            if (_animator == null)
            {
                // ShowShading can run before Start has, for example while the object was inactive,
                // so Start is called here to fetch the animator before the trigger is set.
                Start();
            }
            _animator.SetTrigger("Action");
        }

        private void Update()
        {
            if (_actionTime != 0 && _actionTime < Time.realtimeSinceStartup)
            {
                _actionTime = 0;
                if (!_showOnStart)
                {
                    // Without start mode the overlay hides as soon as the action fires; in start
                    // mode it stays until _endTime.
                    gameObject.SetActive(false);    
                }
                EndAction();
                return;
            }

            // If both deadlines have passed in the same frame, the action branch returns first and
            // this end check runs on the next frame.
            if (_endTime != 0 && _endTime < Time.realtimeSinceStartup)
            {
                _endTime = 0;
                gameObject.SetActive(false);
                _swimWindow.gameObject.SetActive(true);
            }
        }

        private void EndAction()
        {
            Debug.Log("EndAnim");
            _action?.Invoke();
        }
    }
}
