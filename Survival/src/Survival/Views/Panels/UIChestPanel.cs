/*
 * Shows a station storage's inventory alongside a row of unlock buttons, where each button's array
 * index is its cell index. Set binds the storage. Listen wires the inventory callbacks and
 * restores every button to visible, full size and active, mapping each tap to onVideo with that
 * button's index. Blink, Off and RefreshButtons act only on buttons still active in the hierarchy,
 * so cells already unlocked and hidden are left alone.
 */
using System;
using System.Collections;
using Acme.Gui.Abstractions;
using Acme.Helpers;
using Survival.Widgets;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.Panels
{
    public class UIChestPanel : AbstractPanel
    {
        [SerializeField] private Text _headerLabel;
        [SerializeField] private UIDragContainerDisplay _inventory;
        [SerializeField] private UIVideoButton[] _buttons;
        
        private UIVideoButton.ButtonType _prevType;
        

        public void Set(Containers.IStorage storage)
        {
            _inventory.Initialize(storage);
        }

        public void Listen(string headerLable, Action<int, Containers.IStorage> onClick, Action<int, Containers.IStorage> onDrag, Action<int> onVideo, UIDragItem dragItem)
        {
            _headerLabel.text = headerLable;
            _inventory.Listen(onClick, onDrag, dragItem);
            int i = 0;
            foreach (var btn in _buttons)
            {
                // Each lambda needs its own copy of the index; capturing i directly would hand
                // every button the final count.
                int index = i;
                // Alpha is restored here because a fade-out earlier may have left it at zero.
                btn.GetComponent<CanvasGroup>().alpha = 1f;
                btn.transform.localScale = new Vector3(1,1,1);
                btn.Listen(()=> {onVideo(index);});
                btn.Activate();
                i++;
            }
        }
        
        public override void Unlisten()
        {
            foreach (var btn in _buttons)
            {
                btn.Unlisten();
            }
            
            _inventory.Unlisten();
        }

        public bool IsEnable()
        {
            return gameObject.activeInHierarchy;
        }

        public void Blink()
        {
            foreach (var btn in _buttons)
            {
                if (btn.gameObject.activeInHierarchy)
                {
                    btn.Blink();
                }
            }
            
        }

        public void Off()
        {
            foreach (var btn in _buttons)
            {
                if (btn.gameObject.activeInHierarchy)
                {
                    btn.Off();
                }
            }
        }

        public void RefreshButtons(UIVideoButton.ButtonType buttonType)
        {
            // When the type is unchanged since the last call, nothing is done, so calling this
            // every step reinitializes the buttons only on a change.
            if (_prevType == buttonType)
            {
                return;
            }

            foreach (var btn in _buttons)
            {
                if (btn.gameObject.activeInHierarchy)
                {
                    btn.Initialize(buttonType);    
                }
            }
            _prevType = buttonType;
        }

        public void SetCost(int cost)
        {
            foreach (var btn in _buttons)
            {
                // The cost is applied to every button, including hidden ones.
                btn.SetCost(cost);
            }
        }

        public void Refresh()
        {
            _inventory.Refresh();
        }

        /// <summary>
        /// Hides the unlock button of a cell, which stops answering taps at once; unless instant, it fades out
        /// first.
        /// </summary>
        public void Deactivate(int index, bool instant)
        {
            // The button is unhooked before hiding, so it cannot be tapped again while it fades.
            _buttons[index].Unlisten();
            if (instant)
            {
                _buttons[index].gameObject.Deactivate();
                return;
            }

            StartCoroutine(FadeOut(_buttons[index]));
        }

        private IEnumerator FadeOut(UIVideoButton button)
        {
            var group = button.GetComponent<CanvasGroup>();
            while (group.alpha > 0)
            {
                // Alpha falls by 4 per second, so a fade from 1 takes about 0.25 seconds, roughly
                // 15 frames at 60 fps.
                group.alpha -= Time.deltaTime * 4;
                yield return null;
            }

            button.gameObject.Deactivate();
        }
    }
}
