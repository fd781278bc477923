using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Acme.Gui
{
    /// <summary>
    /// The HUD window: the map and use buttons, the icon of what use does, and a message line.
    /// </summary>
    public class UIHudInterface : AbstractWindowPrefab
    {
        [SerializeField] private UISimpleButton _map;
        [SerializeField] private UISimpleButton _use;
        [SerializeField] private Image _activity;
        [SerializeField] private Text _message;

        public void Listen(Action onMap, Action onUse)
        {
            _map.Listen(onMap);
            _use.Listen(onUse);
        }

        public override void Unlisten()
        {
            _map.Unlisten();
            _use.Unlisten();
        }

        public void SetActivity(string icon)
        {
            _activity.sprite = Resources.Load<Sprite>(icon);
        }

        public void ShowMessage(string text)
        {
            _message.text = text;
        }
    }
}
