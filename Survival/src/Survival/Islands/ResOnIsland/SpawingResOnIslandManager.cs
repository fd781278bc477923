/*
 * Spawns harvestable resource objects at an island's resource places, puts a tap marker on each,
 * and turns taps or pickaxe hits into tool checks, hit counts and item drops. Create picks a place
 * for each resource and reuses places loaded from the save store, so a revisit shows the same
 * layout. After each marker press it writes the drop counts and places back.
 * CreateResFromObjectsOnScene applies the same harvesting to objects already placed in the scene,
 * but their counters live only in memory. Marker taps and the pickaxe signal both lead into
 * PressOnMarker or PressOnExistingMarker, which walk the player into reach before a hit is
 * counted.
 */
using System;
using Acme.Cloud.DataService.Interfaces;
using Containers.Controllers;
using Containers.Models;
using LoadLevelManager.Signals;
using Markers.Models;
using Markers.Signals;
using Survival.Interfaces;
using Survival.Models.DropContainers;
using Survival.Signals;
using Survival.Windows;
using Zenject;
using System.Collections.Generic;
using System.Linq;
using Survival.Islands.Data;
using Survival.Utils;
using Survival.Views;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;


namespace Survival.Islands.ResOnIsland
{
    public class SpawingResOnIslandManager
    {
        /// <summary>
        /// Prefix of the save-store key. The island uid is appended, so each island keeps its own
        /// SavedResources record.
        /// </summary>
        private const string SAVE_KEY = "saved.resonisland.";
        /// <summary>
        /// If the player is farther than this from a resource, AutoMove first walks them to this
        /// distance; closer than this, the hit is handled at once.
        /// </summary>
        private const float AUTO_MOVE_DISTANCE = 1.7f;
        private const float AUTO_MOVE_DISTANCE_FOR_BIG_RES = 3.5f;

        /// <summary>
        /// Types that use the larger stand-off distance, so the player stops 3.5 units away instead
        /// of 1.7.
        /// </summary>
        private static readonly ResType[] BIG_RES =
        {
            ResType.Bauxite,
            ResType.Copper,
            ResType.Iron,
            ResType.Plumbum,
            ResType.Oil,
            ResType.Sulfur,
            ResType.Water,
        };

        private readonly ResOnIslandData _data;
        private readonly ResOnIslandPrefabs _prefabs;

        private readonly ListenMarker _listenMarker;
        private readonly UnlistenMarker _unlistenMarker;
        private readonly List<IActivity> _activities;
        private readonly EventMessage _eventMessage;
        private readonly AddItem _addItem;
        private readonly IDataService _dataService;
        private readonly UnloadLevel _unloadLevel;
        private readonly PickaxeHit _pickaxeHit;
        private readonly Movement _movement;
        private readonly AutoMove _autoMove;
        private readonly StackContainer _stackContainer;

        //Существующие деревья, руды и обьекты на сцене
        private List<Res> _resources;
        /// <summary>
        /// Spawned objects in place-loop order, so index i matches _resources[i], _markers[i],
        /// _clicks[i] and the saved arrays.
        /// </summary>
        private List<GameObject> _resObjectsOnIsland;
        private Marker[] _markers;
        /// <summary>
        /// Hits counted toward the next drop for each spawned resource. They are reset after each
        /// drop and are not part of SavedResources, so a partly hit resource starts from zero when
        /// Create runs again.
        /// </summary>
        private int[] _clicks;
        
        /// <summary>
        /// Uid of the island passed to Create. It forms the save key, so it must be set before
        /// LoadRes or SaveRes runs.
        /// </summary>
        private string _islandIndex;
        /// <summary>
        /// Persisted state for this island: drops taken per resource (Used) and the chosen place
        /// index per resource (Places, -1 while not yet chosen).
        /// </summary>
        private SavedResources _savedRes;
        //Там где есть обьекты на сцене
        private List<GameObject> _resObjectsOnIslandExisting;
        private Marker[] _markersForExisting;
        private List<Res> _existingResources;
        private int[] _clicksForExisting;
        /// <summary>
        /// Drops left for each scene object. Filled from SummaryResForTake and counted down in
        /// OpenExistingMarker.
        /// </summary>
        private int[] _remainingResForExisting;
        /// <summary>
        /// Starts true, so marker taps play the tool's use animation.
        /// </summary>
        private bool _isAnimation = true;

        /// <summary>
        /// Only stores dependencies. Nothing is spawned or subscribed until Create or
        /// CreateResFromObjectsOnScene is called.
        /// </summary>
        public SpawingResOnIslandManager(ResOnIslandData data, ResOnIslandPrefabs prefabs,
            ListenMarker listenMarker, UnlistenMarker unlistenMarker, List<IActivity> activities, EventMessage eventMessage, AddItem addItem,
            IDataService dataService, UnloadLevel unloadLevel,
            PickaxeHit pickaxeHit, Movement movement, StackContainer stackContainer, AutoMove autoMove)
        {
            _data = data;
            _prefabs = prefabs;

            _listenMarker = listenMarker;
            _unlistenMarker = unlistenMarker;
            _activities = activities;
            _eventMessage = eventMessage;
            _addItem = addItem;
            _dataService = dataService;
            _unloadLevel = unloadLevel;
            _pickaxeHit = pickaxeHit;
            _movement = movement;
            _autoMove = autoMove;
            _stackContainer = stackContainer;
        }

        public void Create(IslandModel island, EnvironmentModel places)
        {
            // With no places, no fields are set and no signals are subscribed. Destroy relies on
            // this by checking _markers for null.
            if (places == null || places.GetMaxResOnIslandPlaces() == 0)
            {
                return;
            }

            _resObjectsOnIsland = new List<GameObject>();
            var placesLength = places.GetMaxResOnIslandPlaces();

            _islandIndex = island.Index.GetUid();
            LoadRes();
            // The saved arrays are indexed by position in this list, so Used[i] and Places[i]
            // belong to _resources[i].
            _resources = _data.GetResForIsland(_islandIndex);
            _markers = new Marker[_resources.Count];
            var resLength = _resources.Count;

            // Resources beyond the place count are not spawned. For example, 8 resources and 6
            // places spawn the first 6 and log an error. _markers keeps the full length, so its
            // tail stays null.
            if (resLength > placesLength)
            {
                Debug.LogError($"На острове {_islandIndex} не хватает мест для спауна ресурсов");
                resLength = placesLength;
            }

            _clicks = new int[resLength];
            var usedPlaceIdexes = new bool[placesLength];


            var placeIndex = 0;
            var randomPlace = -1;
            for (var i = 0; i < resLength; i++)
            {
                // A place saved on an earlier visit is reused as is, which keeps the layout
                // stable.
                if (_savedRes.Places[i] != -1)
                {
                    randomPlace = _savedRes.Places[i];
                }
                else
                {
                    // Random.Range with ints excludes the upper bound, so the roll is 0 to
                    // placesLength - 1. On a taken place the scan takes the lowest free one: with
                    // 5 places, places 0 and 2 used and a roll of 2, place 1 is chosen.
                    randomPlace = Random.Range(0, placesLength);
                    if (usedPlaceIdexes[randomPlace])
                    {
                        for (var index = 0; index < usedPlaceIdexes.Length; index++)
                        {
                            if (!usedPlaceIdexes[index])
                            {
                                randomPlace = index;
                                break;
                            }
                        }
                    }

                    // Stored at once, so the SaveRes call at the end of Create persists the new
                    // layout.
                    _savedRes.Places[i] = randomPlace;
                }

                var resObj = CreateResOnPlace(places.GetPlaceForResOnIsland(randomPlace), _resources[i]);
                _resObjectsOnIsland.Add(resObj);

                // A resource with drops left gets a marker. An exhausted one gets no marker and is
                // switched to its depleted look through ResChangerView; its _markers entry stays
                // null, so presses on it are ignored.
                if (_savedRes.Used[i] < _resources[i].SummaryResForTake)
                {
                    CreateResMarker(resObj, i);
                }
                else
                {
                    var comp = resObj.GetComponent<ResChangerView>();
                    if (comp != null) 
                        comp.Act();
                }

                // Saved places are marked too, so random picks for later resources avoid them.
                usedPlaceIdexes[randomPlace] = true;
            }

            // Pickaxe hits go to PressOnObject. Unlisten is tied to level unload, so both
            // subscriptions end with the level.
            _pickaxeHit.Listen(PressOnObject);
            _unloadLevel.Listen(Unlisten);

            // Saves right away, so newly chosen places persist even if nothing is harvested.
            SaveRes();
        }

        /// <summary>
        /// Instantiates the prefab for the resource type as a child of the place with its local
        /// pose kept, then varies its size and heading and drops it onto the island surface.
        /// </summary>
        private GameObject CreateResOnPlace(Transform place, Res res)
        {
            var resObj = Object.Instantiate(_prefabs.GetPrefab(res.Type), place, worldPositionStays: false);
            // A uniform scale between 0.85 and 1.15 varies the size while keeping proportions.
            var randomScale = Random.Range(0.85f, 1.15f);
            resObj.transform.localScale = new Vector3(randomScale, randomScale, randomScale);

            // Integer roll of 0 to 359 degrees around Y only; the prefab's X and Z angles are
            // kept.
            var randomRotateY = Random.Range(0, 360);
            resObj.transform.eulerAngles = new Vector3(resObj.transform.eulerAngles.x, randomRotateY,
                resObj.transform.eulerAngles.z);
            // Casts up to 50 units straight down against the Island layer only. If nothing is hit,
            // the object keeps its place position.
            if (Physics.Raycast(resObj.transform.position, Vector3.down * 50, out var hit, 50,
                LayerMask.GetMask("Island")))
            {
                //Смещение нужно, т.к NavMesh на острове появляется ниже из-за SurfaceMesh.y
                resObj.transform.position = hit.point+Vector3.down*0.35f;
            }

            return resObj;
        }

        /// <summary>
        /// Turns scene objects near the island into harvestable resources. Each object's
        /// ResOnIslandComponentMarker type is matched against the resource rules stored under
        /// "Environment".
        /// </summary>
        public void CreateResFromObjectsOnScene(Vector3 islandCenter)
        {
            _existingResources = _data.GetResForIsland("Environment");

            // Collects colliders on the ResOnIslandExisting layer within 40 units of the center.
            var resObjectsOnIslandExisting = Physics.OverlapSphere(islandCenter, 40, LayerMask.GetMask("ResOnIslandExisting")).ToList();
            // These arrays are sized by the count before overlap filtering, so they can be longer
            // than the filtered list.
            _markersForExisting = new Marker[resObjectsOnIslandExisting.Count];
            _clicksForExisting = new int[resObjectsOnIslandExisting.Count];
            _remainingResForExisting = new int[resObjectsOnIslandExisting.Count];
            _resObjectsOnIslandExisting = new List<GameObject>(new GameObject[resObjectsOnIslandExisting.Count]);
            //Удаление объектов, которые на том месте, где логикой установки травок на остров над камнями или деревьями
            resObjectsOnIslandExisting = DeleteOverlayWithRes(resObjectsOnIslandExisting);

            for (var i = 0; i < resObjectsOnIslandExisting.Count; i++)
            {
                var objType = resObjectsOnIslandExisting[i].GetComponent<ResOnIslandComponentMarker>();
                if (objType == null)
                {
                    Debug.LogError("Срочно добавьте ResOnIslandComponentMarker на " + resObjectsOnIslandExisting[i].name);
                    continue;
                }

                // Skipped objects keep a null entry at index i, so marker indices and list indices
                // stay aligned.
                var resType = _existingResources.Find(x => x.Type == objType.Type);
                if (resType == null)
                {
                    Debug.LogError("Срочно добавьте " + objType.Type + " в таблицу ResOnIsland в поле Environment");
                    continue;
                }

                // Moves the object onto the ResOnIsland layer, the layer that CheckOverlayWithRes
                // tests against.
                resObjectsOnIslandExisting[i].gameObject.layer = LayerMask.NameToLayer("ResOnIsland");
                _resObjectsOnIslandExisting[i] = resObjectsOnIslandExisting[i].gameObject;
                _remainingResForExisting[i] = resType.SummaryResForTake;
                CreateResExistingMarker(resObjectsOnIslandExisting[i].gameObject, i, objType.Type);
            }
        }

        /// <summary>
        /// Keeps only colliders whose objects do not overlap a spawned resource; the overlapping
        /// ones are destroyed inside CheckOverlayWithRes.
        /// </summary>
        private List<Collider> DeleteOverlayWithRes(List<Collider> objs)
        {
            var result = new List<Collider>();
            for (var i = 0; i < objs.Count; i++)
            {
                if (!CheckOverlayWithRes(objs[i].gameObject))
                {
                    result.Add(objs[i]);
                }
            }

            return result;
        }

        /// <summary>
        /// Looks for any ResOnIsland-layer collider within 1.8 units. If one is found, the scene
        /// object is destroyed and true is returned, so the check has a side effect. Unity defers
        /// Object.Destroy to the end of the frame.
        /// </summary>
        private bool CheckOverlayWithRes(GameObject existingObj)
        {
            const float RADIUS = 1.8f;
            
            var objs = Physics.OverlapSphere(existingObj.transform.position, RADIUS, LayerMask.GetMask("ResOnIsland"));
            if (objs.Length > 0)
            {
                Object.Destroy(existingObj);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Registers a box-icon marker 1.25 units above the object, keyed by its instance id. The
        /// tap callback captures the index and type, so no lookup is needed when it fires.
        /// </summary>
        private void CreateResExistingMarker(GameObject obj, int index, ResType type)
        {
            const float OFFSET = 1.25f;
            
            var marker = new Marker(obj.GetInstanceID().ToString(), "icon_box",
                obj.transform.position + Vector3.up * OFFSET, 7, Color.white, Color.white, false,
                true, false, () => { PressOnExistingMarker(index,type); });

            marker.NewRomb = "icon_box";
            _listenMarker.Fire(marker);
            _markersForExisting[index] = marker;
        }

        /// <summary>
        /// Example: for an Iron object 5 units away the stop distance is 3.5, so AutoMove walks the
        /// player there and then opens the marker; at 3 units the marker opens at once.
        /// </summary>
        private void PressOnExistingMarker(int index,ResType type)
        {
            var target = _resObjectsOnIslandExisting[index];
            if (target == null)
            {
                return;
            }

            var distance = (target.transform.position - _movement.transform.position).magnitude;
            var desiredDistance = GetDistanceForAutoMove(type);
            if (distance > desiredDistance)
            {
                _autoMove.Fire(target.transform, desiredDistance, 0.4f, () =>
                {
                    OpenExistingMarker(index, type);
                });
            }
            else
            {
                OpenExistingMarker(index, type);
                _isAnimation = true;
            }
        }

        /// <summary>
        /// A null marker means the object is used up, so further presses do nothing.
        /// </summary>
        private void OpenExistingMarker(int index, ResType type)
        {
            if (_markersForExisting[index] == null)
            {
                return;
            }

            Debug.Log("Click on" + index);
            var res = _existingResources.Find(x => x.Type == type);
            // Hits count only when ToolsAnimation succeeds. With HitsForTake 3 and
            // SummaryResForTake 2, drops come on the third and sixth successful hit, and the sixth
            // exhausts the object.
            if (ToolsAnimation(res.Tools))
            {
                _clicksForExisting[index]++;
                if (_clicksForExisting[index] >= res.HitsForTake)
                {
                    _clicksForExisting[index] = 0;
                    var randRes = res.GetRandomRes();
                    _addItem.Fire(randRes.Item, randRes.Quantity);
                    _remainingResForExisting[index]--;
                    if (_remainingResForExisting[index] <= 0)
                    {
                        // When the object is exhausted, its marker is withdrawn, ResChangerView
                        // and ResAnimator are triggered if present, and the null marker blocks
                        // further hits.
                        var mark = _markersForExisting[index];
                        _unlistenMarker.Fire(mark);
                        var comp = _resObjectsOnIslandExisting[index].GetComponent<ResChangerView>();
                        if (comp != null)
                        {
                            comp.Act();
                        }
                        var vibration = _resObjectsOnIslandExisting[index].GetComponent<ResAnimator>();
                        if (vibration != null)
                        {
                            vibration.Show();
                        }

                        _markersForExisting[index] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Returns 3.5 for BIG_RES types and 1.7 for every other type.
        /// </summary>
        private float GetDistanceForAutoMove(ResType type)
        {
            return BIG_RES.Contains(type)
                ? AUTO_MOVE_DISTANCE_FOR_BIG_RES
                : AUTO_MOVE_DISTANCE;
        }

        /// <summary>
        /// Same marker setup as CreateResExistingMarker, but the callback goes through
        /// PressOnMarker and the index refers to _resources.
        /// </summary>
        private void CreateResMarker(GameObject obj, int index)
        {
            const float OFFSET = 1.25f;
            
            var marker = new Marker(obj.GetInstanceID().ToString(),
                "icon_box",
                obj.transform.position + Vector3.up * OFFSET,
                7, Color.white, Color.white, false, true, false, () => { PressOnMarker(index); });

            marker.NewRomb = "icon_box";
            _listenMarker.Fire(marker);
            _markers[index] = marker;
        }
        
        /// <summary>
        /// Each part is skipped when its setup method never ran. Objects taken from the scene by
        /// CreateResFromObjectsOnScene are left in place; only their markers are withdrawn.
        /// </summary>
        public void Destroy()
        {
            if (_markers != null)
            {
                for (var i = 0; i < _markers.Length; i++)
                {
                    if (_markers[i] != null)
                    {
                        _unlistenMarker.Fire(_markers[i]);
                    }
                }
            }

            if (_resObjectsOnIsland != null)
            {
                foreach (var obj in _resObjectsOnIsland)
                {
                    Object.Destroy(obj);
                }
            }

            if (_markersForExisting != null)
            {
                for (var i = 0; i < _markersForExisting.Length; i++)
                {
                    if (_markersForExisting[i] != null)
                    {
                        _unlistenMarker.Fire(_markersForExisting[i]);
                    }
                }
            }

            // _markers is set only when Create got past its early return, which is also when the
            // listeners were added.
            if (_markers != null)
            {
                Unlisten();
            }
        }

        /// <summary>
        /// Also registered on UnloadLevel, so firing that signal removes this handler too.
        /// </summary>
        private void Unlisten()
        {
            _pickaxeHit.Unlisten(PressOnObject);
            _unloadLevel.Unlisten(Unlisten);
        }

        private void PressOnMarker(int index)
        {
            var target = _resObjectsOnIsland[index];
            if (target == null)
            {
                return;
            }

            var distance = (target.transform.position - _movement.transform.position).magnitude;
            // The stop distance depends on the resource type at this index. The AutoMove callback
            // opens the marker once the walk ends.
            var desiredDistance = GetDistanceForAutoMove(_resources[index].Type);
            if (distance > desiredDistance)
            {
                _autoMove.Fire(target.transform, desiredDistance, 0.4f, () =>
                {
                    OpenMarker(index);
                });
            }
            else
            {
                OpenMarker(index);
                // The flag is restored here because a direct pickaxe hit cleared it before calling
                // in.
                _isAnimation = true;
            }
        }

        private void OpenMarker(int index)
        {
            if (_markers[index] == null)
                return;
            
            Debug.Log("Click on" + index);

            if (ToolsAnimation(_resources[index].Tools))
            {
                _clicks[index]++;
                if (_clicks[index] >= _resources[index].HitsForTake)
                {
                    AddRes(index);
                }
            }
            
            // Saves after every press, whether or not the hit counted, so each drop's Used count
            // is stored right away.
            SaveRes();
        }

        /// <summary>
        /// A direct pickaxe hit clears _isAnimation, so ToolsAnimation does not play the use
        /// animation a second time. The flag is set again once a hit within reach is handled, or
        /// after the next successful use when the player walks up first.
        /// </summary>
        public void PressOnObject(GameObject obj)
        {
            _isAnimation = false;
            // Destroyed entries, and scene objects that were skipped, are null and are passed over.
            var index = _resObjectsOnIsland.FindIndex(x => x != null && x.GetInstanceID() == obj.GetInstanceID());
            if (index != -1)
            {
                PressOnMarker(index);
                return;
            }

            index = _resObjectsOnIslandExisting.FindIndex(x => x != null && x.GetInstanceID() == obj.GetInstanceID());
            if (index != -1)
            {
                // Entries in this list were registered only after their component was found, so
                // the type is read again here to choose the stop distance.
                var type = _resObjectsOnIslandExisting[index].GetComponent<ResOnIslandComponentMarker>();
                PressOnExistingMarker(index, type.Type);
                return;
            }

            // A hit on anything that is not a tracked resource restores the flag, so marker taps
            // still animate.
            _isAnimation = true;
        }

        /// <summary>
        /// Withdraws the marker and switches the object to its depleted look through ResChangerView
        /// if present.
        /// </summary>
        private void DisableObject(int index)
        {
            var mark = _markers[index];
            _unlistenMarker.Fire(mark);

            var comp = _resObjectsOnIsland[index].GetComponent<ResChangerView>();
            if (comp != null)
            {
                comp.Act();
            }

            // The object stays in the list, so indices stay aligned with _resources, _markers and
            // the saved arrays, and Destroy removes it with the others.
            _markers[index] = null;
        }

        /// <summary>
        /// Counts one drop, resets the hits and gives a random item and quantity from the resource.
        /// With SummaryResForTake 4, the fourth drop sets Used to 4 and disables the object. Saving
        /// is left to OpenMarker.
        /// </summary>
        private void AddRes(int index)
        {
            _savedRes.Used[index]++;
            _clicks[index] = 0;
            var randRes = _resources[index].GetRandomRes();
            _addItem.Fire(randRes.Item, randRes.Quantity);
            if (_savedRes.Used[index] >= _resources[index].SummaryResForTake)
            {
                DisableObject(index);
            }
        }

        /// <summary>
        /// Returns whether a hit counts, and an empty tools string needs no tool. Otherwise the
        /// first IUseActivity whose runtime type name contains the string decides. In hand, it
        /// plays Use when _isAnimation is set, spends one use of the selected stack item and
        /// succeeds. Not in hand, it shows tools as an alert and fails. With no match the hit fails
        /// without a message.
        /// </summary>
        private bool ToolsAnimation(string tools)
        {
            if (string.IsNullOrEmpty(tools))
            {
                return true;
            }

            foreach (var activity in _activities)
            {
                if (activity.GetType().ToString().Contains(tools))
                {
                    if (!(activity is IUseActivity useActivity))
                    {
                        continue;
                    }

                    if (useActivity.IsHand())
                    {
                        if (_isAnimation)
                        {
                            useActivity.Use();
                        }

                        _stackContainer.Selected().UseItem(1);
                        _isAnimation = true;
                        return true;
                    }

                    _eventMessage.Fire(tools, EventMessageType.Alert);
                    return false;
                }
            }

            return false;
        }

        #region SaveZone

        /// <summary>
        /// Serialized through IDataService with 25 fixed slots per array, indexed like _resources.
        /// Places start at -1, meaning not yet chosen, and Used starts at 0.
        /// </summary>
        [Serializable]
        private class SavedResources
        {
            public int[] Used;
            public int[] Places;

            public SavedResources()
            {
                Used = new int[25];
                Places = new int[25];
                for (var i = 0; i < Places.Length; i++)
                {
                    Places[i] = -1;
                }
            }
        }

        /// <summary>
        /// Writes the whole record under the island key and flushes the store at once.
        /// </summary>
        private void SaveRes()
        {
            var saveId = SAVE_KEY + _islandIndex;
            _dataService.SetObject(saveId, _savedRes);
            _dataService.Save();
        }

        /// <summary>
        /// Falls back to a fresh record when nothing is stored, so Create always has arrays to
        /// read.
        /// </summary>
        private void LoadRes()
        {
            var saveId = SAVE_KEY + _islandIndex;
            if (_dataService.Has(saveId))
            {
                _savedRes = _dataService.GetObject<SavedResources>(saveId);
            }
            else
            {
                _savedRes = new SavedResources();
            }
        }

        #endregion

        /// <summary>
        /// Zenject signal that carries the object a pickaxe struck. PressOnObject listens to it
        /// from Create until Unlisten.
        /// </summary>
        public class PickaxeHit : Signal<GameObject, PickaxeHit>
        {
        }
    }
}
