/*
 * Keeps the hands drawer in step with what the player holds. Draw or DrawBuild records the
 * expected thing type and shows it, and each IsActual pass hides the drawer once the screen leaves
 * the NOTHING state or the selected cell stops holding that type. IsActual and Check both return
 * false, so this activity only manages the drawer.
 */
using Containers.Controllers;
using Containers.Models;
using Survival.Drawers;
using Survival.Windows;
using System;
using Things.Enums;
using Things.Models;
using UnityEngine;

namespace Survival.Activities
{
    public class Arms : IActivity
    {
        private readonly ArmsDrawer _armsDrawer;
        private readonly StackContainer _container;

        public Arms(ArmsDrawer armsDrawer, StackContainer container)
        {
            _armsDrawer = armsDrawer;
            _container = container;
        }


        public string Icon { get { return "function_icon_01"; } }
        public int Priority { get { return 9999; } }

        /// <summary>
        /// Labels the drawer with the use's name, while Draw labels it with the thing type's name.
        /// </summary>
        public void DrawBuild(ThingType name, Things.Enums.ThingUse use)
        {
            _currentSelect = name;
            _armsDrawer.Draw(use, use.ToString());
        }

        public void Draw(ThingType name, Things.Enums.ThingUse use)
        {
            _currentSelect = name;
            _armsDrawer.Draw(use, name.ToString());
        }

        public void Disable()
        {
            if (_armsDrawer == null)
                return;

            _armsDrawer.Disable();
        }

        public void Use(ThingUse use, Action action, Action actionStart = null)
        {
            _armsDrawer.Use(use, action, actionStart);
        }

        public void UseWeapon(Action action, Action actionStart = null)
        {
            _armsDrawer.UseWeapon(action, actionStart);
        }

        /// <summary>
        /// Outside the NOTHING state, the drawer is disabled only when a selection was held, and
        /// that selection is dropped.
        /// </summary>
        public bool IsActual(ScreenState state)
        {
            if (state != ScreenState.NOTHING)
            {
                if (_selected == null)
                    return false;

                _selected = null;
                _armsDrawer.Disable();
                return false;
            }

            if (_armsDrawer.IsDrawing == true)
            {
                // In craft mode, the cell pinned by SetCraft is kept instead of the container's
                // selection.
                if (_isCraft == false)
                    _selected = _container.Selected();

                if (_selected == null || _selected != null && (_selected.Thing == null || !_selected.Thing.Uid.Equals(_currentSelect)))
                {
                    _armsDrawer.Disable();
                }
            }
            else
            {
                _armsDrawer.Disable();
            }


            return false;
        }
        public void Act()
        {
        }

        public bool Check()
        {
            return false;
        }

        private Cell _selected;
        private bool _isCraft;
        private ThingType _currentSelect;

        /// <summary>
        /// A null cell ends craft mode but keeps the old cell in _selected until the next IsActual
        /// refreshes it.
        /// </summary>
        public void SetCraft(Cell cell)
        { 
            _isCraft = cell != null;
            if (_isCraft)
                _selected = cell;
        }
    }
}
