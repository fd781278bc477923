/*
 * WINDOW when more windows than the HUD alone are open, NOTHING otherwise.
 */
namespace Survival.Windows
{
    public enum ScreenState
    {
        NOTHING,
        WINDOW
    }
}
