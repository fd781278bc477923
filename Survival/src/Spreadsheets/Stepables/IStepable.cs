namespace Spreadsheets.Stepables
{
    /// <summary>
    /// Something stepped each frame while it is not paused.
    /// </summary>
    public interface IStepable
    {
        bool IsPaused { get; }
        void Step();
    }
}
