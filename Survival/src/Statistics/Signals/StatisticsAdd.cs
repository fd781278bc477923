/*
 * Zenject signal carrying a statistic key and an amount to add.
 */
using Zenject;

namespace Statistics.Signals
{
    public class StatisticsAdd : Signal<string, int, StatisticsAdd>
    {
    }
}
