using System.Diagnostics;

namespace Torleren.Ampla.Metrics.Server.Queue
{
    /// <summary>
    /// Schedules the metrics calculations
    /// </summary>
    public class CalculationScheduleManager
    {
        /// <summary>
        /// Name of the performance counter category
        /// </summary>
        public const string PerformanceCounterCategoryName = "Ampla Metrics Calculation Schedule";

        /// <summary>
        /// The performance counters published in the category
        /// </summary>
        public static CounterCreationData[] PerformanceCountersCreationDataArray
        {
            get
            {
                // Each call makes new CounterCreationData objects, so a caller may change one
                // without touching another's. Calculations/sec example: 60 more over 30 s reads 2.
                return new CounterCreationData[] {
                    new CounterCreationData("Scheduled Calculations", "Number of calculations waiting to be run", PerformanceCounterType.NumberOfItems32),
                    new CounterCreationData("Calculations/sec", "Rate at which calculations are run", PerformanceCounterType.RateOfCountsPerSecond32)};
            }
        }
    }
}
