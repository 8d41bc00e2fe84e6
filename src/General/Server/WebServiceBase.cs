using System.Diagnostics;

namespace Torleren.Ampla.General.Server
{
    /// <summary>
    /// Base of the server's web services
    /// </summary>
    public abstract class WebServiceBase
    {
        /// <summary>
        /// Name of the performance counter category
        /// </summary>
        protected const string PerformanceCounterCategoryName = "Ampla Web Services";

        /// <summary>
        /// The performance counters published in the category
        /// </summary>
        protected static CounterCreationData[] PerformanceCountersCreationDataArray
        {
            get
            {
                // Protected, so only derived services reach the name and counters. Each call
                // builds a new array. Calls/sec example: 20 more calls over 2 s reads 10.
                return new CounterCreationData[] {
                    new CounterCreationData("Active Calls", "Number of web service calls being served", PerformanceCounterType.NumberOfItems32),
                    new CounterCreationData("Calls/sec", "Rate at which web service calls are served", PerformanceCounterType.RateOfCountsPerSecond32)};
            }
        }
    }
}
