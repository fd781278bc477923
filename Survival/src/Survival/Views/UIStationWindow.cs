/*
 * A station window prefab with a single close button; Listen hands the button the close action and
 * Unlisten clears it.
 */
using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;

namespace Survival.Views
{
    public class UIStationWindow : AbstractWindowPrefab
    {
        [SerializeField] private UISimpleButton _close;

        public void Listen(Action onClose)
        {
            _close.Listen(onClose);
        }

        public override void Unlisten()
        {
            _close.Unlisten();
        }
    }
}
