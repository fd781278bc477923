/*
 * The kinds of event message; Alert is the only one.
 */
namespace Survival.Signals
{
    public enum EventMessageType
    {
        Alert
    }
}
