namespace Survival.Windows.Panels
{
    /// <summary>
    /// Marks a panel that holds items.
    /// </summary>
    public interface IBackpack
    {
    }
}
