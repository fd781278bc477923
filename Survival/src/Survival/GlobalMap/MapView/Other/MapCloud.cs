/*
 * Groups the clickable clouds of one map region under its uid. Listen and Unlisten find the child
 * ClickableClouds lazily on first use. Every cloud's click is forwarded as the region uid to the
 * caller's handler. While listening, the region shows its first two child text meshes;
 * initialisation hides them.
 */
using System;
using UnityEngine;

namespace Survival.GlobalMap.MapView.Other
{
    public class MapCloud : MonoBehaviour
    {
        /// <summary>
        /// Region uid passed to the click handler; CloudsOnMapView looks regions up by it.
        /// </summary>
        public int RegiounUid;

        private ClickableCloud[] _clouds;
        
        private Action<int> _onClick;
        private MeshRenderer[] _text;


        public MapCloud()
        {
            
        }

        /// <summary>
        /// Caches the child clouds and hides the text, so a region starts unlabeled until Listen
        /// shows it.
        /// </summary>
        private void Initialiaze()
        {
            _clouds = GetComponentsInChildren<ClickableCloud>();
            ShowText(false);
        }

        public void Listen(Action<int> onClick)
        {
            if (_clouds == null)
            {
                Initialiaze();
            }
            
            if (_clouds == null)
            {
                Debug.LogError("пожалуйста добавьте облакам ClickableCloud");
                return;
            }
            
            foreach (ClickableCloud cloud in _clouds)
            {
                cloud.Listen(OnCloudClick);
            }
            
            // The handler is stored after hooking the clouds; a click can only reach it after this
            // assignment.
            _onClick = onClick;
            
            ShowText(true);
        }

        private void ShowText(bool show)
        {
            // Cached on first use because GetComponentsInChildren skips inactive objects by
            // default; searching again after the meshes were hidden would miss them.
            if (_text == null)
            {
                _text = GetComponentsInChildren<MeshRenderer>();
            }

            // Needs at least two renderers; the first two found are treated as the label and both
            // get sorting order 10.
            if (_text == null || _text.Length < 2)
            {
                return;
            }

            _text[0].sortingOrder = 10;
            _text[0].gameObject.SetActive(show);
            
            _text[1].sortingOrder = 10;
            _text[1].gameObject.SetActive(show);
        }

        private void OnCloudClick()
        {
            _onClick?.Invoke(RegiounUid);
        }

        public void Unlisten()
        {
            if (_clouds == null)
            {
                Initialiaze();
            }
            
            if (_clouds == null)
            {
                Debug.LogError("пожалуйста добавьте облакам ClickableCloud");
                return;
            }
            
            
            foreach (ClickableCloud cloud in _clouds)
            {
                cloud.Unlisten();
            }
            
            // Clearing the handler makes later cloud clicks do nothing, even if a cloud still held
            // the callback.
            _onClick = null;
        }
    }
}
