/*
 * Keeps a running total per key, fed by StatisticsAdd, and stores the totals as doubles.
 */
using System.Collections.Generic;
using Statistics.Signals;

namespace Statistics
{
    /// <summary>
    /// Adds up the counts that StatisticsAdd reports.
    /// </summary>
    public class StatisticsManager
    {
        private readonly Dictionary<string, double> _counts = new Dictionary<string, double>();

        public StatisticsManager(StatisticsAdd statisticsAdd)
        {
            // Get yields 0 for an unseen key, so reports of 3 then 2 for one key store 3, then 5.
            statisticsAdd.Listen((key, count) => _counts[key] = Get(key) + count);
        }

        public double Get(string key)
        {
            return _counts.TryGetValue(key, out double count) ? count : 0;
        }
    }
}
