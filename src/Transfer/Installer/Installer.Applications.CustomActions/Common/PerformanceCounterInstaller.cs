/*
 * Registers Windows performance counter categories for several server components through the
 * System.Configuration.Install framework. The constructor builds one
 * System.Diagnostics.PerformanceCounterInstaller per category and fills in its name, help text and
 * counter definitions from static members of component classes. It then adds all of them as child
 * installers of this one. Install first deletes any category that already exists under those names
 * and then lets the base class run every child installer. Before an uninstall, child installers
 * whose category is no longer on the machine are dropped, so the base uninstall only works through
 * categories that still exist.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using Torleren.Ampla.Connectors.SerialConnectors;
using Torleren.Ampla.General.Server;
using Torleren.Ampla.General.Server.DataDelivery;
using Torleren.Ampla.General.Server.WebData;
using Torleren.Ampla.Metrics.Server.Queue;

namespace Torleren.Ampla.General.Common
{
    /// <summary>
    /// Installer for creating performance counter categories
    /// </summary>
    [RunInstaller(true)]
    public class PerformanceCounterInstaller : Installer
    {
        /// <summary>
        /// Each of these eight child installers is created and configured in InitComponent and then
        /// held in the Installers collection. Install and OnBeforeUninstall read their
        /// CategoryName, so InitComponent must have run before either method is called.
        /// </summary>
        private System.Diagnostics.PerformanceCounterInstaller amplaLateBoundPerformanceCounterInstaller;
        private System.Diagnostics.PerformanceCounterInstaller amplaDeliveryQueuePerformanceCounterInstaller;
        private System.Diagnostics.PerformanceCounterInstaller amplaQueryManagerPerformanceCounterInstaller;
        private System.Diagnostics.PerformanceCounterInstaller amplaGSMConnectorPerformanceCounterInstaller;
        private System.Diagnostics.PerformanceCounterInstaller amplaMetricsPerformanceCounterInstaller;
        private System.Diagnostics.PerformanceCounterInstaller amplaMailServerCounterInstaller;
        private System.Diagnostics.PerformanceCounterInstaller amplaWebDataServerCounterInstaller;
        private System.Diagnostics.PerformanceCounterInstaller amplaWebServiceCounterInstaller;
        /// <summary>
        /// Set by the first Dispose call so that later calls skip the cleanup and base.Dispose runs
        /// only once per instance.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Initialises a new instance
        /// </summary>
        public PerformanceCounterInstaller()
        {
            // The child installers must already be in Installers when the framework calls Install
            // or Uninstall, because the base implementations work through that collection.
            InitComponent();
        }

        /// <summary>
        /// The finalizer path passes false, so it only marks the instance disposed and hands false
        /// to the base cleanup, without touching finalization.
        /// </summary>
        ~PerformanceCounterInstaller()
        {
            Dispose(false);
        }

        /// <summary>
        /// Installer
        /// </summary>
        /// <param name="stateSaver"></param>
        public override void Install(System.Collections.IDictionary stateSaver)
        {
            // We remove the category here because the installer designers refuse 
            // to let me remove them in InstallState (my previous approach). The
            // original error (found in the Event Viewer) during an uninstall from a 
            // previous install where someone had created the categories manually was:
            //
            // WARNING: The Uninstall did not alter the state of the following component: 
            // CategoryName=Ampla Data Delivery Queue.
            // The Uninstall did not alter the state of the following component: 
            // CategoryName=Ampla Late Bound.
            removeCategory(amplaLateBoundPerformanceCounterInstaller.CategoryName);
            // Each category is handled on its own. removeCategory swallows deletion errors, so a
            // category that cannot be deleted does not stop the remaining deletions or the base
            // install that follows.
            removeCategory(amplaDeliveryQueuePerformanceCounterInstaller.CategoryName);
            removeCategory(amplaQueryManagerPerformanceCounterInstaller.CategoryName);
            removeCategory(amplaGSMConnectorPerformanceCounterInstaller.CategoryName);
            removeCategory(amplaMetricsPerformanceCounterInstaller.CategoryName);
            removeCategory(amplaMailServerCounterInstaller.CategoryName);
            removeCategory(amplaWebDataServerCounterInstaller.CategoryName);
            removeCategory(amplaWebServiceCounterInstaller.CategoryName);

            // We can then go ahead and do a normal install.
            base.Install(stateSaver);
        }

        /// <summary>
        /// Performed prior to an Uninstall.
        /// 
        /// Any counter installer whose category no longer exists is taken out of
        /// the installer collection, so that the uninstall does not fail on it.
        /// </summary>
        /// <param name="savedState"></param>
        protected override void OnBeforeUninstall(IDictionary savedState)
        {
            // The category is looked up on the local machine. Taking a child installer out of
            // Installers here, before the base uninstall goes through the collection, means its
            // uninstall step never runs for a category that is already gone.
            if (!System.Diagnostics.PerformanceCounterCategory.Exists(amplaLateBoundPerformanceCounterInstaller.CategoryName))
            {
                Installers.Remove(amplaLateBoundPerformanceCounterInstaller);
            }

            // Same existence check as above, for the delivery-queue category.
            if (!System.Diagnostics.PerformanceCounterCategory.Exists(amplaDeliveryQueuePerformanceCounterInstaller.CategoryName))
            {
                Installers.Remove(amplaDeliveryQueuePerformanceCounterInstaller);
            }

            if (!System.Diagnostics.PerformanceCounterCategory.Exists(amplaQueryManagerPerformanceCounterInstaller.CategoryName))
            {
                Installers.Remove(amplaQueryManagerPerformanceCounterInstaller);
            }

            if (!System.Diagnostics.PerformanceCounterCategory.Exists(amplaGSMConnectorPerformanceCounterInstaller.CategoryName))
            {
                Installers.Remove(amplaGSMConnectorPerformanceCounterInstaller);
            }

            // The same pattern repeats for each remaining category. The removals change the
            // collection of this instance permanently, so a later Install on the same object would
            // skip the removed categories.
            if (!System.Diagnostics.PerformanceCounterCategory.Exists(amplaMetricsPerformanceCounterInstaller.CategoryName))
            {
                Installers.Remove(amplaMetricsPerformanceCounterInstaller);
            }

            if (!System.Diagnostics.PerformanceCounterCategory.Exists(amplaMailServerCounterInstaller.CategoryName))
            {
                Installers.Remove(amplaMailServerCounterInstaller);
            }

            if (!System.Diagnostics.PerformanceCounterCategory.Exists(amplaWebDataServerCounterInstaller.CategoryName))
            {
                Installers.Remove(amplaWebDataServerCounterInstaller);
            }

            if (!System.Diagnostics.PerformanceCounterCategory.Exists(amplaWebServiceCounterInstaller.CategoryName))
            {
                Installers.Remove(amplaWebServiceCounterInstaller);
            }

            // Called only after the collection has been pruned, so anything the base class raises
            // or does here sees the reduced set of child installers.
            base.OnBeforeUninstall(savedState);
        }

        /// <summary>
        /// Cleanup
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Guards against repeated Dispose calls. Without it, a second explicit Dispose would
            // run base.Dispose again.
            if (!disposed)
            {
                if (disposing)
                {
                    // Only the explicit disposal path suppresses the finalizer, because the
                    // managed cleanup has already run by then.
                    GC.SuppressFinalize(this);
                }
                disposed = true;
                // The flag is set before base.Dispose, so a re-entrant Dispose call made during
                // base cleanup returns at once.
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Deletes a category by name if it exists, and does nothing if it does not.
        /// </summary>
        private void removeCategory(string name)
        {
            // Checking first means Delete is only attempted on a category that is present. If
            // Delete throws anyway, for example for lack of rights, the exception is discarded,
            // the category stays, and the base install that follows still runs.
            if (System.Diagnostics.PerformanceCounterCategory.Exists(name))
            {
                try
                {
                    System.Diagnostics.PerformanceCounterCategory.Delete(name);
                }
                catch
                {
                    // Doesn't matter 
                }
            }
        }

        /// <summary>
        /// All installers are constructed first, then configured, and then registered in a fixed
        /// order. That registration order is the order in which the base class installs them.
        /// </summary>
        private void InitComponent()
        {
            // 
            // amplaLateBoundPerformanceCounterInstaller
            // 
            amplaLateBoundPerformanceCounterInstaller = new System.Diagnostics.PerformanceCounterInstaller();
            // 
            // amplaDeliveryQueuePerformanceCounterInstaller
            // 
            amplaDeliveryQueuePerformanceCounterInstaller = new System.Diagnostics.PerformanceCounterInstaller();
            // 
            // amplaQueryManagerPerformanceCounterInstaller
            //
            amplaQueryManagerPerformanceCounterInstaller = new System.Diagnostics.PerformanceCounterInstaller();
            //
            // amplaGSMConnectorPerformanceCounterInstaller
            //
            amplaGSMConnectorPerformanceCounterInstaller = new System.Diagnostics.PerformanceCounterInstaller();
            //
            // amplaMetricsPerformanceCounterInstaller
            //
            amplaMetricsPerformanceCounterInstaller = new System.Diagnostics.PerformanceCounterInstaller();
            //
            // amplaMailServerCounterInstaller
            //
            amplaMailServerCounterInstaller = new System.Diagnostics.PerformanceCounterInstaller();
            //
            // amplaWebDataServerCounterInstaller
            //
            amplaWebDataServerCounterInstaller = new System.Diagnostics.PerformanceCounterInstaller();
            //
            // amplaWebServiceCounterInstaller
            //
            amplaWebServiceCounterInstaller = new System.Diagnostics.PerformanceCounterInstaller();
            // 
            // amplaLateBoundPerformanceCounterInstaller
            // 
            amplaLateBoundPerformanceCounterInstaller.CategoryHelp = "Provides performance information for " + SystemConfiguration.PerformanceCounterCategoryName;
            // The help text is the fixed prefix plus the category name. For a category named
            // "Queue" it would read "Provides performance information for Queue".
            amplaLateBoundPerformanceCounterInstaller.CategoryName = SystemConfiguration.PerformanceCounterCategoryName;
            // AddRange appends every CounterCreationData entry of the static array to this
            // installer's Counters collection. Those entries define the counters created in the
            // category at install time.
            amplaLateBoundPerformanceCounterInstaller.Counters.AddRange(SystemConfiguration.PerformanceCountersCreationDataArray);
            // 
            // amplaDeliveryQueuePerformanceCounterInstaller
            // 
            amplaDeliveryQueuePerformanceCounterInstaller.CategoryHelp = "Provides performance information for " + DataDeliveryManager.PerformanceCounterCategoryName;
            // The delivery-queue, query-manager, connector, metrics, mail and web-data categories
            // follow the same three steps, each reading the name and counter array from public
            // static members of its component class.
            amplaDeliveryQueuePerformanceCounterInstaller.CategoryName = DataDeliveryManager.PerformanceCounterCategoryName;
            amplaDeliveryQueuePerformanceCounterInstaller.Counters.AddRange(DataDeliveryManager.PerformanceCountersCreationDataArray);
            // 
            // amplaQueryManagerPerformanceCounterInstaller
            // 
            amplaQueryManagerPerformanceCounterInstaller.CategoryHelp = "Provides performance information for " + Server.Performance.QueryManagerCounters.PerformanceCounterCategoryName;
            amplaQueryManagerPerformanceCounterInstaller.CategoryName = Server.Performance.QueryManagerCounters.PerformanceCounterCategoryName;
            // The query-manager values come through the Server.Performance.QueryManagerCounters
            // path rather than one of the imported namespaces.
            amplaQueryManagerPerformanceCounterInstaller.Counters.AddRange(Server.Performance.QueryManagerCounters.PerformanceCountersCreationDataArray);

            //
            // amplaGSMConnectorPerformanceCounterInstaller
            //
            amplaGSMConnectorPerformanceCounterInstaller.CategoryHelp = "Provides performance information for " + GSMConnector.PerformanceCounterCategoryName;
            amplaGSMConnectorPerformanceCounterInstaller.CategoryName = GSMConnector.PerformanceCounterCategoryName;
            amplaGSMConnectorPerformanceCounterInstaller.Counters.AddRange(GSMConnector.PerformanceCountersCreationDataArray);

            //
            // amplaMetricsPerformanceCounterInstaller
            //
            amplaMetricsPerformanceCounterInstaller.CategoryHelp = "Provides performance information for " + CalculationScheduleManager.PerformanceCounterCategoryName;
            amplaMetricsPerformanceCounterInstaller.CategoryName = CalculationScheduleManager.PerformanceCounterCategoryName;
            amplaMetricsPerformanceCounterInstaller.Counters.AddRange(CalculationScheduleManager.PerformanceCountersCreationDataArray);

            //
            // amplaMailServerCounterInstaller
            //
            amplaMailServerCounterInstaller.CategoryHelp = "Provides performance information for " + MailServer.PerformanceCounterCategoryName;
            amplaMailServerCounterInstaller.CategoryName = MailServer.PerformanceCounterCategoryName;
            amplaMailServerCounterInstaller.Counters.AddRange(MailServer.PerformanceCountersCreationDataArray);

            //
            // amplaWebDataServerCounterInstaller
            //
            amplaWebDataServerCounterInstaller.CategoryHelp = "Provides performance information for " + WebDataServer.PerformanceCounterCategoryName;
            amplaWebDataServerCounterInstaller.CategoryName = WebDataServer.PerformanceCounterCategoryName;
            amplaWebDataServerCounterInstaller.Counters.AddRange(WebDataServer.PerformanceCountersCreationDataArray);

            //
            // amplaWebServiceCounterInstaller
            //
            Type wsType = typeof(WebServiceBase); // For getting at the protected stuff
            // WebServiceBase keeps its category name in a non-public static field, so it is read
            // through reflection, with null as the target because the field is static. The field
            // name string must match the declared field exactly. Otherwise GetField returns null,
            // the GetValue call fails, and the constructor throws.
            string wsCategoryName = (string)wsType.GetField("PerformanceCounterCategoryName",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            // Uses the same help-text prefix as the other categories, applied to the name read by
            // reflection.
            amplaWebServiceCounterInstaller.CategoryHelp = "Provides performance information for " + wsCategoryName;
            amplaWebServiceCounterInstaller.CategoryName = wsCategoryName;
            // The counter definitions come from a non-public static property, read with
            // GetValue(null, null): a null target because it is static and null index arguments
            // because it is not indexed. The result is cast to CounterCreationData[] so that
            // AddRange accepts it. The property name and its array type must both match for this
            // to work.
            amplaWebServiceCounterInstaller.Counters.AddRange((System.Diagnostics.CounterCreationData[])wsType.GetProperty("PerformanceCountersCreationDataArray",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null, null));

            // 
            // PerformanceCounterInstaller
            // 
            this.Installers.AddRange(new Installer[] {
				amplaLateBoundPerformanceCounterInstaller,
				amplaDeliveryQueuePerformanceCounterInstaller,
				amplaQueryManagerPerformanceCounterInstaller,
				amplaGSMConnectorPerformanceCounterInstaller,
                amplaMetricsPerformanceCounterInstaller,
                amplaMailServerCounterInstaller,
                amplaWebDataServerCounterInstaller,
                amplaWebServiceCounterInstaller});
        }//InitComponent
    }
}
