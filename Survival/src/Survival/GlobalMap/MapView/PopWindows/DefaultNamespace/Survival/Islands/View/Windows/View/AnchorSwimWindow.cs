/*
 * Popup for the anchor swim choice, showing a header, label, food and water cost and an optional
 * countdown, with close and OK buttons. On Start it moves itself under the scene's
 * UIHudController. Listen wires the buttons and Unlisten releases them, each skipping a missing
 * button. Setters fill the text fields and hide the cost or timer blocks when they have nothing to
 * show.
 */
using System;
using Acme.Gui;
using Acme.Gui.Abstractions;
using Acme.Helpers;
using DG.Tweening;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.GlobalMap.MapView.PopWindows.DefaultNamespace.Survival.Islands.View.Windows.View
{
    public class AnchorSwimWindow  : AbstractWindowPrefab
    {
        [SerializeField] private Text _description;
        [SerializeField] private Text _label;
        [SerializeField] private Text _time;
        [SerializeField] private Text _water;
        [SerializeField] private Text _food;
        [SerializeField] private GameObject _timeObjects;
        [SerializeField] private GameObject _costsObject;
        
        [SerializeField] private UISimpleButton _close;
        [SerializeField] private UISelectorButton _ok;

        
        private int _timerId;

        private void Start()
        {
            // Requires a UIHudController in the scene. The window is re-parented under that
            // controller's transform when Start runs.
            transform.parent = FindObjectOfType<UIHudController>().transform;
        }

        public virtual void Listen(Action onClose, Action onOk)
        {
            if ( _close != null)
            {
                _close.Listen(onClose);
                // The close action is also registered with the base window's close handling, so
                // closes from both the button and the base reach onClose.
                ListenClose(onClose);
            }

            if ( _ok != null)
            {
                _ok.Listen(onOk);

            }
        }

        public override void Unlisten()
        {

            if (_close != null)
            {
                _close.Unlisten();
            }

            if (_ok != null)
            {
                _ok.Unlisten();
            }

        }

        public void SetCost(int food, int water)
        {
            _water.text = water.ToString();
            _food.text = food.ToString();
            // The cost block hides only when both food and water are zero; one non-zero cost keeps
            // both numbers visible.
            _costsObject.SetActive(!(food == 0 && water == 0));
        }
        public void SetTime(int second)
        {
            
            // Zero or negative seconds hide the timer block instead of showing 00:00:00.
            if (second <= 0)
            {
                _timeObjects.Deactivate();
                return;
            }
            
            _timeObjects.Activate();
            // Splits seconds into two-digit hour, minute and second fields. For example 3725 gives
            // 1 h, 125/60 = 2 min and 5 s, shown as "01:02:05". Hours are not wrapped, so 90000
            // shows "25:00:00".
            int hour = second / 3600;
            int minute = second % 3600 / 60;
            int sec= second % 60;
            _time.text = $"{hour:d2}:{minute:d2}:{sec:d2}";
        }
        
        public void SetDescriptions(string textHeader, string textLabel)
        {
            _description.text = textHeader.ToUpper();
            _label.text = textLabel;
        }

        public void SetFlashButton(bool flash)
        {
            // Unity's overloaded null comparison is true for a destroyed object, so this is a
            // no-op if the window is already gone.
            if (this == null || gameObject == null || _ok == null)
            {
                return;
            }
            
            _ok.ShowSelect(flash);
        }
    }
}
