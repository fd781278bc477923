/*
 * Declares the Zenject signal LevelUp, which carries an int and a bool.
 */
using Containers.Models;
using Survival.Models;
using Survival.Models.DropContainers;
using Survival.Views;
using UnityEngine;
using Survival.Windows;
using UnityEngine.UI;
using Markers.Models;

namespace Survival.Signals
{
    public class LevelUp : Zenject.Signal<int, bool, LevelUp> { }
}
