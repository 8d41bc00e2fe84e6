using System.Diagnostics;

namespace Torleren.Ampla.General.Server.WebData
{
    /// <summary>
    /// Serves data to web clients
    /// </summary>
    public class WebDataServer
    {
        /// <summary>
        /// Name of the performance counter category
        /// </summary>
        public const string PerformanceCounterCategoryName = "Ampla Web Data Server";

        /// <summary>
        /// The performance counters published in the category
        /// </summary>
        public static CounterCreationData[] PerformanceCountersCreationDataArray
        {
            get
            {
                // Active Requests is a signed 32-bit count, so it holds at most 2,147,483,647.
                // Requests/sec turns the rise between two samples into a per-second rate.
                return new CounterCreationData[] {
                    new CounterCreationData("Active Requests", "Number of web data requests being served", PerformanceCounterType.NumberOfItems32),
                    new CounterCreationData("Requests/sec", "Rate at which web data requests are served", PerformanceCounterType.RateOfCountsPerSecond32)};
            }
        }
    }
}
