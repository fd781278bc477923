/*
 * Settings class that is empty, with no fields or members.
 */
namespace Setting.Models
{
    public class GameSettings
    {
    }
}
