/*
 * Map window prefab that turns touchpad drags into movement callbacks and the home button into a
 * close callback. It moves the camera belonging to the scene's MapWindowView. Listen must run
 * first, because it finds and caches that camera. Until it does, the move methods do nothing and
 * the getters cannot be used.
 */
using System;
using Acme.Gui.Abstractions;
using DG.Tweening;
using Survival.Widgets.UI.Button;
using Survival.Widgets.UI.Controll;
using Survival.GlobalMap.MapView.MapWindowView;
using UnityEngine;

namespace Survival.GlobalMap.MapView.MapWindowInterface
{
    public class MapWindowInterfaceView : AbstractWindowPrefab
    {

        [SerializeField] private UITouchpad _touchpad;
        
        [Header("Кнопочки")]
        [SerializeField] private UISimpleButton _homeButton;
        
        private Camera _camera;

        public void Listen(Action<float> onMoveX, Action<float> onMoveY)
        {
            // Searches the scene on each call. If no MapWindowView exists, the earlier camera
            // stays cached, which may be none.
            MapWindowView.MapWindowView mapWindowView = FindObjectOfType<MapWindowView.MapWindowView>();
            if (mapWindowView != null)
            {
                _camera = mapWindowView.GetCamera();
            }
            
            _touchpad.Listen(onMoveX, onMoveY);
        }

        public void Listen(Action onClose)
        {
            _homeButton.Listen(onClose);
        }

        /// <summary>
        /// Left empty; touchpad and button are released through UnlistenOnClose, which the manager
        /// calls on close.
        /// </summary>
        public override void Unlisten()
        {
        }

        public void UnlistenOnClose()
        {
            _touchpad.Unlisten();
            _homeButton.Unlisten();
        }

        public void MoveCamera(float x, float y)
        {
            if (_camera == null)
            {
                return;
            }

            // Offsets only x and y and keeps the camera's z depth.
            _camera.transform.position = new Vector3(_camera.transform.position.x + x, _camera.transform.position.y + y,
                _camera.transform.position.z);
        }
        
        
        public void SetCameraPosition(float x, float y)
        {
            if (_camera == null)
            {
                return;
            }

            _camera.transform.position = new Vector3(x, y, _camera.transform.position.z);
        }

        public void MoveToCameraPosition(float x, float y)
        {
            if (_camera == null)
            {
                return;
            }

            // Uses a DOTween move over 0.75 seconds and keeps the current z.
            _camera.transform.DOMove(new Vector3(x, y, _camera.transform.position.z), 0.75f);
        }

        /// <summary>
        /// Has no null check, so it expects Listen to have cached a camera.
        /// </summary>
        public float GetCameraX()
        {
            return _camera.transform.position.x;
        }

        public float GetCameraY()
        {
            return _camera.transform.position.y;
        }
    }
}
