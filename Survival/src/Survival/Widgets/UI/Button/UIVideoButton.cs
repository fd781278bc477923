using UnityEngine;
using UnityEngine.UI;

namespace Survival.Widgets.UI.Button
{
    /// <summary>
    /// A button that unlocks by a video, by coins at its cost, or says that there is no internet.
    /// </summary>
    public class UIVideoButton : UISimpleButton
    {
        public enum ButtonType
        {
            None,
            Video,
            Dublons,
            NoInternet
        }

        [SerializeField] private Text _label;
        [SerializeField] private GameObject _blink;
        private int _cost;

        public void Initialize(ButtonType type)
        {
            _label.text = type == ButtonType.Dublons ? _cost.ToString() : type.ToString();
        }

        public void SetCost(int cost)
        {
            _cost = cost;
        }

        public void Blink()
        {
            _blink.SetActive(true);
        }

        public void Off()
        {
            _blink.SetActive(false);
        }
    }
}
