namespace Survival.Interfaces
{
    /// <summary>
    /// A tool activity that gathering checks for: whether the tool is in hand, and its use animation.
    /// </summary>
    public interface IUseActivity
    {
        bool IsHand();
        void Use();
    }
}
