/*
 * Runs the plugin manager against a shared update source: listing of plugins by kind, filtering by
 * version and discipline, reading locations, downloading and file locking.
 */
using System;
using System.IO;
using System.Linq;
using BelviLix.PluginManager.PluginManagerLib;
using BelviLix.PluginManager.PluginManagerWPF.Models;
using Xunit;

namespace BelviLix.Tests
{
    /// <summary>
    /// xUnit gives the tests in this collection one shared UpdateSource and runs them one after
    /// another, not in parallel.
    /// </summary>
    [Collection("Update source")]
    public class PluginManagerTests
    {
        private readonly UpdateSource source;

        public PluginManagerTests(UpdateSource source)
        {
            this.source = source;
        }

        [Fact]
        public void CheckPluginUpdatesListsNewUpdatedAndInstalledPluginsNewestFirst()
        {
            var pluginUpdates = new PluginUpdates();
            pluginUpdates.SetProgramAndReadLocations("mcaca");

            pluginUpdates.CheckPluginUpdates();

            // The order expected is new plugins, then updates, then installed ones. Within the new
            // plugins, Pipe tool comes before Duct tool.
            Assert.Equal(
                new[] { "New Plugins: Pipe tool", "New Plugins: Duct tool", "Plugin Updates: Hood tool", "Installed Plugins: Old tool" },
                pluginUpdates.AllPluginDisplayList.Select(p => p.PluginType + ": " + p.Name));
            // The entry for Hood tool carries the previous GUID that made it an update, the Update
            // status, and its file size as the text "7".
            var update = pluginUpdates.AllPluginDisplayList[2];
            Assert.Equal(UpdateSource.OldHoodGuid, update.PreviousInstallGuid);
            Assert.Equal(SettingsStorage.PluginStatus.Update, update.PluginStatus);
            Assert.Equal("7", update.Size);
        }

        [Fact]
        public void CheckPluginsKeepsThePacksOfTheSelectedVersionAndDisciplines()
        {
            var compare = new InstallPackCompare
            {
                Location = new Location { Name = "Test", Url = source.Url },
                SelectedProgram = "mcaca",
                SelectedProgramVersion = "9.0",
                Disciplines = new[] { "Sewerage" }
            };

            compare.CheckPlugins();

            // With version "9.0" and the single discipline "Sewerage", only Pipe tool and Hood
            // tool 9 stay available. Old tool is found through its own GUID, and no pack is found
            // through a previous GUID.
            Assert.Equal(new[] { "Pipe tool", "Hood tool 9" }, compare.AvailablePlugins.Select(p => p.PluginName));
            Assert.Empty(compare.UpdatedPlugins);
            Assert.Equal("Old tool", Assert.Single(compare.InstalledPlugins).PluginName);
        }

        [Fact]
        public void CheckPluginsWithoutALocationSaysSo()
        {
            var compare = new InstallPackCompare { SelectedProgram = "mcaca" };

            // A missing location is reported before any file is read.
            var error = Assert.Throws<InvalidOperationException>(() => compare.CheckPlugins());
            Assert.Contains("location", error.Message);
        }

        [Fact]
        public void LocationReaderKeepsTheLocationsOfItsProgram()
        {
            var reader = new LocationReader { Program = "mcaca" };
            reader.ReadLocations();

            // Names come back in file order. Entries for other programs are left out.
            Assert.Equal(new[] { "Down", "Test" }, reader.GetLocations());
            Assert.Equal(source.Url, reader.GetLocation("Test").Url);
            // An unknown name gives null, not an exception.
            Assert.Null(reader.GetLocation("Nowhere"));
        }

        [Fact]
        public void DownloadSavesThePackAndAnswersFalseWhenItFails()
        {
            var folder = Path.Combine(source.Folder, "downloads");
            Directory.CreateDirectory(folder);
            var downloader = new Downloader();

            // The package is saved under its FileName in the given folder, and FilePath points to
            // it.
            Assert.True(downloader.Download(new InstallPack { Url = source.Url, FileName = "HoodTool.msi" }, folder, true));
            Assert.Equal(Path.Combine(folder, "HoodTool.msi"), downloader.FilePath);
            Assert.Equal("package", File.ReadAllText(downloader.FilePath));

            // A missing package answers false. Silent is true, so no message box opens.
            Assert.False(downloader.Download(new InstallPack { Url = source.Url, FileName = "Missing.msi" }, folder, true));
        }

        [Fact]
        public void IsFileLockedWhileTheFileIsOpen()
        {
            // GetTempFileName creates the empty file, so Open with FileMode.Open succeeds.
            var file = new FileInfo(Path.GetTempFileName());

            // While this handle is open, IsFileLocked's request for FileShare.None fails with an
            // IOException and it answers true.
            using (file.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Assert.True(Utility.IsFileLocked(file));
            }

            // Once the handle is closed, the exclusive open succeeds and it answers false.
            Assert.False(Utility.IsFileLocked(file));
            file.Delete();
        }
    }
}
