namespace Survival.Windows
{
    /// <summary>
    /// An activity that is held: pressed, then released.
    /// </summary>
    public interface IActivityLerp : IActivity
    {
        bool IsUse();
        float Press();
        void Release();
        void NotActual();
    }
}
