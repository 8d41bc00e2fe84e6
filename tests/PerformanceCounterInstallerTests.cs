/*
 * Tests with xUnit that Install replaces a category already present under a child installer's name
 * and creates every counter of every child, and that Uninstall removes the remaining categories
 * even when one was deleted beforehand. Both tests change the machine's real performance counter
 * categories through PerformanceCounterCategory.
 */
using System.Collections;
using System.Diagnostics;
using System.Linq;
using Xunit;

namespace Torleren.Ampla.General.Common.Tests
{
    public class PerformanceCounterInstallerTests
    {
        /// <summary>
        /// Casts each child installer so that its CategoryName and Counters can be read; a child of
        /// any other type throws InvalidCastException.
        /// </summary>
        private static System.Diagnostics.PerformanceCounterInstaller[] Categories(PerformanceCounterInstaller installer)
        {
            return installer.Installers.Cast<System.Diagnostics.PerformanceCounterInstaller>().ToArray();
        }

        [Fact]
        public void InstallReplacesEarlierCategoryAndCreatesAllCounters()
        {
            using (var installer = new PerformanceCounterInstaller())
            {
                // Index 0 makes the hand-made category clash with the first category that Install
                // creates.
                string handMade = Categories(installer)[0].CategoryName;
                PerformanceCounterCategory.Create(handMade, "made by hand", PerformanceCounterCategoryType.Unknown,
                    new CounterCreationDataCollection { new CounterCreationData("Hand Made", "", PerformanceCounterType.NumberOfItems32) });

                installer.Install(new Hashtable());

                Assert.False(PerformanceCounterCategory.CounterExists("Hand Made", handMade));
                foreach (var category in Categories(installer))
                {
                    foreach (CounterCreationData counter in category.Counters)
                    {
                        Assert.True(PerformanceCounterCategory.CounterExists(counter.CounterName, category.CategoryName));
                    }
                }

                // Only one category of that name is left
                PerformanceCounterCategory.Delete(handMade);
                Assert.False(PerformanceCounterCategory.Exists(handMade));
            }
        }

        [Fact]
        public void UninstallSkipsMissingCategoryAndRemovesTheRest()
        {
            using (var installer = new PerformanceCounterInstaller())
            {
                var categories = Categories(installer);
                installer.Install(new Hashtable());
                // Because the third category is already gone, the test passes only if Uninstall
                // goes on to remove the other seven.
                PerformanceCounterCategory.Delete(categories[2].CategoryName);

                installer.Uninstall(new Hashtable());

                Assert.Equal(8, categories.Length);
                Assert.DoesNotContain(categories, category => PerformanceCounterCategory.Exists(category.CategoryName));
            }
        }
    }
}
