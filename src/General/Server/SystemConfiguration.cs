using System.Diagnostics;

namespace Torleren.Ampla.General.Server
{
    /// <summary>
    /// The server's system configuration, which resolves late bound items
    /// </summary>
    public class SystemConfiguration
    {
        /// <summary>
        /// Name of the performance counter category
        /// </summary>
        public const string PerformanceCounterCategoryName = "Ampla Late Bound";

        /// <summary>
        /// The performance counters published in the category
        /// </summary>
        public static CounterCreationData[] PerformanceCountersCreationDataArray
        {
            get
            {
                // Counters are opened by this category name and these counter names. Opening one
                // by a name the installed category lacks throws, so the names here and at use must
                // match.
                return new CounterCreationData[] {
                    new CounterCreationData("Late Bound Items", "Number of late bound items resolved", PerformanceCounterType.NumberOfItems32),
                    new CounterCreationData("Late Bound Resolutions/sec", "Rate at which late bound items are resolved", PerformanceCounterType.RateOfCountsPerSecond32)};
            }
        }
    }
}
