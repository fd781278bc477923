/*
 * Sprite that reports a click when the pointer is pressed and released over it without dragging
 * far. Unity calls OnMouseDown and OnMouseUp for the object's collider. Listen stores the callback
 * and tints the sprite light gray. Unlisten restores white and drops the callback.
 */
using System;

using UnityEngine;

namespace Survival.GlobalMap.MapView.Other
{
    public class ClickableCloud : MonoBehaviour
    {
        private Action _click;
        private Vector3 _clickPoint;
        private SpriteRenderer _sprite;
        
        public void Listen(Action click)
        {
            _click = click;
            SetColor(true);
        }

        private void SetColor(bool gray)
        {
            if (_sprite == null)
            {
                // Fetches the SpriteRenderer lazily, so SetColor works even if Listen runs before
                // any other setup.
                _sprite = GetComponent<SpriteRenderer>();
            }

            _sprite.color = gray ? new Color(0.85f, 0.85f, 0.85f, 1) : Color.white;
        }

        public void Unlisten()
        {
            SetColor(false);
            _click = null;
        }
        
        private void OnMouseDown()
        {
            _clickPoint = Input.mousePosition;
        }

        private void OnMouseUp()
        {
            // A press and release more than 15 pixels apart counts as a drag (for example a map
            // pan) and is not a click.
            if (Mathf.Abs((_clickPoint - Input.mousePosition).magnitude) > 15)
            {
                return;
            }
            
            _click?.Invoke();
        }
    }
}
