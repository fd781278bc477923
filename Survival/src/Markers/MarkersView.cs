/*
 * Adds an icon for each marker announced through ListenMarker and removes it when UnlistenMarker
 * names the same uid. The icon is found again by its object name.
 */
using Markers.Models;
using Markers.Signals;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Markers
{
    /// <summary>
    /// One tappable icon per listened marker, named by the marker's uid; a tap runs the marker's action.
    /// </summary>
    public class MarkersView : MonoBehaviour
    {
        [Inject] private ListenMarker _listenMarker;
        [Inject] private UnlistenMarker _unlistenMarker;

        private void Start()
        {
            // Subscriptions start at Start, so markers announced earlier are not shown.
            _listenMarker.Listen(Show);
            _unlistenMarker.Listen(Hide);
        }

        private void Show(Marker marker)
        {
            var icon = new GameObject(marker.Uid);
            icon.transform.SetParent(transform, false);
            // This is a world position, not local.
            icon.transform.position = marker.Position;
            icon.AddComponent<Text>().text = marker.Icon;
            icon.AddComponent<UISimpleButton>().Listen(marker.Action);
        }

        private void Hide(Marker marker)
        {
            // Find looks only at direct children by name. If one uid was shown twice, each Hide
            // removes one icon.
            Transform icon = transform.Find(marker.Uid);
            if (icon != null)
            {
                Destroy(icon.gameObject);
            }
        }
    }
}
