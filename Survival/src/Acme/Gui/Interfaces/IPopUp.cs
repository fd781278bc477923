namespace Acme.Gui.Interfaces
{
    /// <summary>
    /// Marks a window that opens over the others.
    /// </summary>
    public interface IPopUp
    {
    }
}
