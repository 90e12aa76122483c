/*
 * Tests for PluginUpdater that run in the "Update source" collection, whose fixture serves a
 * plugin list naming the Duct tool with the same InstallGuid used here. They check that
 * Check(false) returns zero for that plugin, and that the updater assembly's resources hold every
 * listed text.
 */
using System.Resources;
using BelviLix.Plugins.Updater;
using Xunit;

namespace BelviLix.Tests
{
    /// <summary>
    /// Joining this collection gives the class the shared UpdateSource fixture, which is created
    /// before its tests run and disposed after them.
    /// </summary>
    [Collection("Update source")]
    public class PluginUpdaterTests
    {
        [Fact]
        public void CheckWithoutAnUpdateForThePluginReturnsZero()
        {
            var updater = new PluginUpdater("mcaca", "Duct tool", "{33333333-3333-3333-3333-333333333333}", string.Empty);

            Assert.Equal(0, updater.Check(false));
        }

        [Fact]
        public void ResourcesHoldTheTextsThatTheExeUpdateAsks()
        {
            var resources = new ResourceManager("BelviLix.Plugins.Updater.Properties.Resources", typeof(PluginUpdater).Assembly);

            foreach (var name in new[] { "NewVersionAvailableExe", "InstallPromptExe", "Ok", "Cancel", "UpdaterExe", "DownloaderExe",
                "UpdatingExe", "DownloadingExe", "InstallNowAcaExe", "InstallLaterExe" })
            {
                // The resource name is the failure message, so a failure names the missing text.
                Assert.False(string.IsNullOrEmpty(resources.GetString(name)), name);
            }
        }
    }
}
