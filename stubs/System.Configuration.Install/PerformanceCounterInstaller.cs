// Stand-in for the .NET Framework's System.Diagnostics.PerformanceCounterInstaller.
// Mono's throws NotImplementedException from Install. This one hands the work on to
// Mono's PerformanceCounterCategory. Only what the installer calls is here.
using System.Collections;
using System.Configuration.Install;

namespace System.Diagnostics
{
    /// <summary>
    /// Installs one performance counter category with its counters
    /// </summary>
    public class PerformanceCounterInstaller : Installer
    {
        private readonly CounterCreationDataCollection counters = new CounterCreationDataCollection();

        /// <summary>
        /// Name of the category
        /// </summary>
        public string CategoryName { get; set; }

        /// <summary>
        /// Help text of the category
        /// </summary>
        public string CategoryHelp { get; set; }

        /// <summary>
        /// The counters of the category
        /// </summary>
        public CounterCreationDataCollection Counters
        {
            get { return counters; }
        }

        /// <summary>
        /// Creates the category with its help and counters
        /// </summary>
        /// <param name="stateSaver"></param>
        public override void Install(IDictionary stateSaver)
        {
            Console.WriteLine("Creating performance counter category " + CategoryName + ".");
            // The .NET Framework's installer first deletes a category of this name. This one calls
            // Create straight away.
            PerformanceCounterCategory.Create(CategoryName, CategoryHelp, PerformanceCounterCategoryType.Unknown, counters);
        }

        /// <summary>
        /// Deletes the category
        /// </summary>
        /// <param name="savedState"></param>
        public override void Uninstall(IDictionary savedState)
        {
            Console.WriteLine("Removing performance counter category " + CategoryName + ".");
            PerformanceCounterCategory.Delete(CategoryName);
        }
    }
}
