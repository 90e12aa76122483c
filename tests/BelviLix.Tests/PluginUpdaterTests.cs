using System.Resources;
using BelviLix.Plugins.Updater;
using Xunit;

namespace BelviLix.Tests
{
    [Collection("Update source")]
    public class PluginUpdaterTests
    {
        [Fact]
        public void CheckWithoutAnUpdateForThePluginReturnsZero()
        {
            var updater = new PluginUpdater("mcaca", "Duct tool", "{33333333-3333-3333-3333-333333333333}", string.Empty);

            Assert.Equal(0, updater.Check(false));
        }

        [Theory]
        [InlineData("NewVersionAvailableExe")]
        [InlineData("InstallPromptExe")]
        [InlineData("Ok")]
        [InlineData("Cancel")]
        [InlineData("UpdaterExe")]
        [InlineData("DownloaderExe")]
        [InlineData("UpdatingExe")]
        [InlineData("DownloadingExe")]
        [InlineData("InstallNowAcaExe")]
        [InlineData("InstallLaterExe")]
        public void ResourcesHoldTheTextsThatTheExeUpdateAsks(string name)
        {
            var resources = new ResourceManager("BelviLix.Plugins.Updater.Properties.Resources", typeof(PluginUpdater).Assembly);

            Assert.False(string.IsNullOrEmpty(resources.GetString(name)));
        }
    }
}
