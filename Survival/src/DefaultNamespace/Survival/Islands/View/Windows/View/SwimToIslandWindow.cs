/*
 * Fills the pop-up shown before sailing: description, icon, distance, time, enemy count, trophy
 * icons, and the wait and video panels that depend on the island's timer.
 */
using DefaultNamespace.Survival.Islands.Windows.View;
using Things.Models;
using UnityEngine;
using UnityEngine.UI;

namespace DefaultNamespace.Survival.Islands.View.Windows.View
{
    /// <summary>
    /// The pop-up before sailing to an island: what it is, how far, how many enemies, its trophies, and the wait
    /// that may still run on it.
    /// </summary>
    public class SwimToIslandWindow : UIPopupWindow1Button
    {
        [SerializeField] private Text _description;
        [SerializeField] private Image _picture;
        [SerializeField] private Text _distance;
        [SerializeField] private Text _time;
        [SerializeField] private Text _enemies;
        [SerializeField] private Image[] _trophies;
        [SerializeField] private GameObject _wait;
        [SerializeField] private GameObject _video;

        public void SetTimer(int timerId, bool isVideoReady)
        {
            // A timer id of 0 means no wait is running, so both panels hide.
            _wait.SetActive(timerId != 0);
            // The video option appears only while waiting and when a video is ready.
            _video.SetActive(timerId != 0 && isVideoReady);
        }

        public void SetTxtParameters(float distance, int time, int enemies)
        {
            // Distance is rounded to whole meters, for example 49.6 becomes "50 m".
            _distance.text = distance.ToString("F0") + " m";
            _time.text = time + " s";
            _enemies.text = enemies.ToString();
        }

        public void SetTextDescription(string text)
        {
            _description.text = text;
        }

        public void SetIcon(string picture)
        {
            _picture.sprite = Resources.Load<Sprite>(picture);
        }

        public void SetTrophies(Item[] items)
        {
            // The loop runs over the slots, not the items. Items needs at least as many entries as
            // there are slots, which is four as built, and extra items are ignored.
            for (int i = 0; i < _trophies.Length; i++)
            {
                _trophies[i].sprite = items[i].Icon;
            }
        }
    }
}
