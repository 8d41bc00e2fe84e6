using System.Diagnostics;

namespace Torleren.Ampla.General.Server
{
    /// <summary>
    /// Sends the server's mail
    /// </summary>
    public class MailServer
    {
        /// <summary>
        /// Name of the performance counter category
        /// </summary>
        public const string PerformanceCounterCategoryName = "Ampla Mail Server";

        /// <summary>
        /// The performance counters published in the category
        /// </summary>
        public static CounterCreationData[] PerformanceCountersCreationDataArray
        {
            get
            {
                // Messages Queued shows its raw value. Messages Sent/sec is the rise between two
                // samples per second, e.g. 12 more over 4 s reads 3.
                return new CounterCreationData[] {
                    new CounterCreationData("Messages Queued", "Number of mail messages waiting to be sent", PerformanceCounterType.NumberOfItems32),
                    new CounterCreationData("Messages Sent/sec", "Rate at which mail messages are sent", PerformanceCounterType.RateOfCountsPerSecond32)};
            }
        }
    }
}
