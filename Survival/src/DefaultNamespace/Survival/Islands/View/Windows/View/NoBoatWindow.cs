/*
 * A one-button popup whose description is shown in upper case. It can be reparented under the HUD
 * interface for normal display or under the HUD controller for popup display.
 */
using System;
using Acme.Gui;
using Acme.Gui.Interfaces;
using DefaultNamespace.Survival.Islands.Windows.View;
using UnityEngine;
using UnityEngine.UI;

namespace DefaultNamespace.Survival.Islands.View.Windows.View
{
    public class NoBoatWindow : UIPopupWindow1Button
    {
        [SerializeField] private Text _description;

        public void SetTextDescription(string text)
        {
            _description.text = text.ToUpper();
        }

        public void SetNormalTransform()
        {
            transform.parent = FindObjectOfType<UIHudInterface>().transform;
        }

        public void SetPopupTransofrm()
        {
            transform.parent = FindObjectOfType<UIHudController>().transform;
        }
    }
}
