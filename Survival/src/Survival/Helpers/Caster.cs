/*
 * Declares an empty class, Caster, with no members.
 */
namespace Survival.Helpers
{
    public class Caster
    {
    }
}
