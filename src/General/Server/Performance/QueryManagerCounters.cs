using System.Diagnostics;

namespace Torleren.Ampla.General.Server.Performance
{
    /// <summary>
    /// Performance counters of the query manager
    /// </summary>
    public class QueryManagerCounters
    {
        /// <summary>
        /// Name of the performance counter category
        /// </summary>
        public const string PerformanceCounterCategoryName = "Ampla Query Manager";

        /// <summary>
        /// The performance counters published in the category
        /// </summary>
        public static CounterCreationData[] PerformanceCountersCreationDataArray
        {
            get
            {
                // Counter names must be unique within the category. Opening a counter by a name
                // the category lacks throws. Queries/sec example: 40 more queries over 8 s reads
                // 5.
                return new CounterCreationData[] {
                    new CounterCreationData("Active Queries", "Number of queries being run", PerformanceCounterType.NumberOfItems32),
                    new CounterCreationData("Queries/sec", "Rate at which queries are run", PerformanceCounterType.RateOfCountsPerSecond32)};
            }
        }
    }
}
