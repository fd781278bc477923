/*
 * Base popup with optional close and ok buttons, moved under the HUD controller on Start. Listen
 * wires only the buttons that are assigned, and the close callback also goes to the base
 * ListenClose; Unlisten unwires both buttons.
 */
using System;
using Acme.Gui;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;

namespace DefaultNamespace.Survival.Islands.Windows.View
{
    public class UIPopupWindow1Button : AbstractWindowPrefab
    {
        [SerializeField] private UISimpleButton _close;
        [SerializeField] private UISimpleButton _ok;

        private void Start()
        {
            transform.parent = FindObjectOfType<UIHudController>().transform;
        }
        
        public void Listen(Action onClose, Action onOk)
        {
            if (_close != null)
            {
                _close.Listen(onClose);
                ListenClose(onClose);
            }
            
            if (_ok != null)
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
    }
}
