namespace Acme.Gui.Abstractions
{
    /// <summary>
    /// Opens and closes one window view; WindowsController calls Listen, then Show, and Hide on going back.
    /// </summary>
    public abstract class AbstractWindowManager
    {
        private readonly AbstractWindowPrefab _view;

        protected AbstractWindowManager(AbstractWindowPrefab view)
        {
            _view = view;
        }

        public abstract void Listen();

        public virtual void Show()
        {
            _view.gameObject.SetActive(true);
            _view.transform.SetAsLastSibling();
        }

        public virtual void Hide()
        {
            _view.Unlisten();
            _view.gameObject.SetActive(false);
        }
    }
}
