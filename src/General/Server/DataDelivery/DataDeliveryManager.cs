using System.Diagnostics;

namespace Torleren.Ampla.General.Server.DataDelivery
{
    /// <summary>
    /// Manages the queue of data waiting for delivery
    /// </summary>
    public class DataDeliveryManager
    {
        /// <summary>
        /// Name of the performance counter category
        /// </summary>
        public const string PerformanceCounterCategoryName = "Ampla Data Delivery Queue";

        /// <summary>
        /// The performance counters published in the category
        /// </summary>
        public static CounterCreationData[] PerformanceCountersCreationDataArray
        {
            get
            {
                // Items In Queue and Delivery Failures show their raw 32-bit value. Items
                // Delivered/sec shows the rise between two samples per second, e.g. 50 over 5 s
                // reads 10.
                return new CounterCreationData[] {
                    new CounterCreationData("Items In Queue", "Number of items waiting in the data delivery queue", PerformanceCounterType.NumberOfItems32),
                    new CounterCreationData("Items Delivered/sec", "Rate at which items are delivered from the queue", PerformanceCounterType.RateOfCountsPerSecond32),
                    new CounterCreationData("Delivery Failures", "Number of items whose delivery failed", PerformanceCounterType.NumberOfItems32)};
            }
        }
    }
}
