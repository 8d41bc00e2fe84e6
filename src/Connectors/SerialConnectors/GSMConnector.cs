using System.Diagnostics;

namespace Torleren.Ampla.Connectors.SerialConnectors
{
    /// <summary>
    /// Connects to a GSM modem over a serial port
    /// </summary>
    public class GSMConnector
    {
        /// <summary>
        /// Name of the performance counter category
        /// </summary>
        public const string PerformanceCounterCategoryName = "Ampla GSM Connector";

        /// <summary>
        /// The performance counters published in the category
        /// </summary>
        public static CounterCreationData[] PerformanceCountersCreationDataArray
        {
            get
            {
                // Builds a new array on every call, so a caller may change it freely. Messages/sec
                // shows the change per second between two samples: 30 more messages over 10 s
                // reads 3.
                return new CounterCreationData[] {
                    new CounterCreationData("Messages Sent", "Number of messages sent through the GSM modem", PerformanceCounterType.NumberOfItems32),
                    new CounterCreationData("Messages Received", "Number of messages received from the GSM modem", PerformanceCounterType.NumberOfItems32),
                    new CounterCreationData("Messages/sec", "Rate at which messages pass through the GSM modem", PerformanceCounterType.RateOfCountsPerSecond32)};
            }
        }
    }
}
