using Common.Augmentation;
using Containers.Models;
using Survival.Interactables;
using Survival.Interactables.Controllers;
using Survival.Islands.Unit.SpecialistUnit;
using Survival.Kitchen;
using Survival.Maps;
using Survival.Models;
using Survival.Models.Building;
using Survival.Models.DropContainers;
using Survival.Recipe.Alchemy;
using Survival.Recipe.Crafting;
using Survival.Sawmill;
using Survival.Sawmill.Data;
using Survival.Shapeshifting.Controllers;
using Survival.Shapeshifting.Models;
using Survival.Traveller.Assets;
using Survival.Views;
using UnityEngine;
using Survival.Windows;
using Survival.Quests.Models;
using Utilities;
using Utils;
using UnityEngine.UI;
using UnityEngine.Events;
using Survival.Traps.Model;
using Survival.Models.Unique;
using Sounds;
using Markers.Models;

namespace Survival.Signals
{
    /// <summary>
    /// Zenject signal carrying an int and a bool.
    /// </summary>
    public class LevelUp : Zenject.Signal<int, bool, LevelUp> { }
}
