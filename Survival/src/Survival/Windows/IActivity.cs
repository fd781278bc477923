namespace Survival.Windows
{
    /// <summary>
    /// Something the use button can do; the actual activity with the highest priority is offered.
    /// </summary>
    public interface IActivity
    {
        string Icon { get; }
        int Priority { get; }
        bool IsActual(ScreenState state);
        void Act();
        bool Check();
    }
}
