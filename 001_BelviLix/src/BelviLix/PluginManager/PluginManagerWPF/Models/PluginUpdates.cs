/*
 * Builds one flat list of display models for the plugin manager by comparing plugins against a
 * source server. SetProgramAndReadLocations sets the program name on the shared LocationReader and
 * loads its locations. CheckPluginUpdates then picks a location, sets up a fresh
 * InstallPackCompare with the program, its version and the used disciplines, runs the check and
 * turns its three result lists into rows. Rows come out grouped as new, then updated, then
 * installed plugins, and each group is ordered newest date first.
 */
using BelviLix.PluginManager.PluginManagerLib;
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.PluginManager.PluginManagerWPF.Models;
using System.Security.Principal;
using System.Windows;

namespace BelviLix.PluginManager.PluginManagerWPF.Models
{
    public class PluginUpdates
    {
        /// <summary>
        /// Shared by both public methods: it holds the program name that CheckPluginUpdates reads
        /// back and the locations that GetLocation looks up.
        /// </summary>
        private LocationReader locationReader;

        private SettingsStorage settingsStorage;

        /// <summary>
        /// Replaced by a new instance on every CheckPluginUpdates call, so no comparer settings
        /// carry over between checks.
        /// </summary>
        private InstallPackCompare installPackComparePlugins;
        private IList<InstallPack> pluginUpdateList;
        private IList<InstallPack> pluginAvailableList;
        private IList<InstallPack> pluginInstalledList;

        public PluginUpdates()
        {
            settingsStorage = new SettingsStorage();
            locationReader = new LocationReader();
        }

        /// <summary>
        /// Reassigned only after CheckPlugins returns. If that call throws a SecurityException, the
        /// list keeps what the previous check left, or stays null before the first successful
        /// check.
        /// </summary>
        public List<PluginLocalizDisplayModel> AllPluginDisplayList { get; set; }

        public void SetProgramAndReadLocations(string programName)
        {
            locationReader.Program = programName;
            locationReader.ReadLocations();
        }

        /// <summary>
        /// Reads the program name and locations set by SetProgramAndReadLocations, so that method
        /// should run first.
        /// </summary>
        public void CheckPluginUpdates()
        {
            var sourceServer = settingsStorage.SourceServer;

            Location location = GetLocation(sourceServer);

            installPackComparePlugins = new InstallPackCompare();
            installPackComparePlugins.Location = location;
            installPackComparePlugins.SelectedProgram = locationReader.Program;
            // For "mcrev" the version is built from the two static values in SettingsPluginMgr,
            // and only when BelviLixVersion is set; if it is null or empty, SelectedProgramVersion
            // is left unassigned. Any other program name takes its version from McAca.
            if (locationReader.Program == "mcrev")
            {
                if (!String.IsNullOrEmpty(SettingsPluginMgr.BelviLixVersion))
                    installPackComparePlugins.SelectedProgramVersion = McRev.GetVersion(SettingsPluginMgr.BelviLixVersion, SettingsPluginMgr.PlatformVersion);
            }
            else
                installPackComparePlugins.SelectedProgramVersion = McAca.GetVersion();
            installPackComparePlugins.Disciplines = settingsStorage.UsedDisciplines();

            // Only SecurityException is caught, and its message only goes to the console. Other
            // exceptions from the check or from building the rows reach the caller.
            try
            {
                // Check the plugins from host
                installPackComparePlugins.CheckPlugins();
                AllPluginDisplayList = new List<PluginLocalizDisplayModel>();

                #region Available Plugins

                pluginAvailableList = installPackComparePlugins.AvailablePlugins;

                // Sorting a copy leaves the comparer's own list untouched. The comparison swaps x
                // and y, so a pack with a later date sorts before one with an earlier date.
                List<InstallPack> pluginsCopy = new List<InstallPack>(pluginAvailableList);
                if (pluginsCopy.Count > 0)
                    pluginsCopy.Sort((x, y) => y.Date.CompareTo(x.Date));
                pluginAvailableList = pluginsCopy;
                foreach (InstallPack installPack in pluginAvailableList)
                {
                    PluginLocalizDisplayModel plugin = new PluginLocalizDisplayModel();
                    plugin.Name = installPack.PluginName;
                    plugin.Description = installPack.Description;
                    plugin.Date = installPack.Date.ToShortDateString();
                    plugin.CPU = installPack.CpuArchitecture;
                    plugin.Size = installPack.FileSize.ToString();
                    plugin.DocumentURL = installPack.DocumentURL.ToString();
                    plugin.PluginLocalizInstallPack = installPack;
                    // PluginType is the group label and PluginStatus is the action offered for the
                    // row. The other two groups use the same mapping with their own label and
                    // status.
                    plugin.PluginType = "New Plugins";
                    plugin.PluginStatus = SettingsStorage.PluginStatus.Install;
                    AllPluginDisplayList.Add(plugin);
                }

                #endregion

                #region Update Plugins

                pluginUpdateList = installPackComparePlugins.UpdatedPlugins;
                pluginsCopy.Clear();
                pluginsCopy = new List<InstallPack>(pluginUpdateList);
                if (pluginsCopy.Count > 0)
                    pluginsCopy.Sort((x, y) => y.Date.CompareTo(x.Date));
                pluginUpdateList = pluginsCopy;
                foreach (InstallPack installPack in pluginUpdateList)
                {
                    PluginLocalizDisplayModel plugin = new PluginLocalizDisplayModel();
                    plugin.Name = installPack.PluginName;
                    plugin.Description = installPack.Description;
                    plugin.Date = installPack.Date.ToShortDateString();
                    plugin.CPU = installPack.CpuArchitecture;
                    plugin.Size = installPack.FileSize.ToString();
                    plugin.DocumentURL = installPack.DocumentURL.ToString();
                    plugin.PluginLocalizInstallPack = installPack;
                    plugin.PluginType = "Plugin Updates";
                    plugin.PluginStatus = SettingsStorage.PluginStatus.Update;
                    // Only update rows carry the previous install's Guid; available and installed
                    // rows leave it null.
                    plugin.PreviousInstallGuid = installPack.PreviousInstallGuid;
                    AllPluginDisplayList.Add(plugin);
                }

                #endregion

                #region Installed Plugins

                pluginInstalledList = installPackComparePlugins.InstalledPlugins;
                pluginsCopy.Clear();
                pluginsCopy = new List<InstallPack>(pluginInstalledList);
                if (pluginsCopy.Count > 0)
                    pluginsCopy.Sort((x, y) => y.Date.CompareTo(x.Date));
                pluginInstalledList = pluginsCopy;
                foreach (InstallPack installPack in pluginInstalledList)
                {
                    PluginLocalizDisplayModel plugin = new PluginLocalizDisplayModel();
                    plugin.Name = installPack.PluginName;
                    plugin.Description = installPack.Description;
                    plugin.Date = installPack.Date.ToShortDateString();
                    plugin.CPU = installPack.CpuArchitecture;
                    plugin.Size = installPack.FileSize.ToString();
                    plugin.DocumentURL = installPack.DocumentURL.ToString();
                    plugin.PluginLocalizInstallPack = installPack;
                    plugin.PluginType = "Installed Plugins";
                    plugin.PluginStatus = SettingsStorage.PluginStatus.Installed;
                    AllPluginDisplayList.Add(plugin);
                }

                #endregion
            }
            catch (System.Security.SecurityException se)
            {
                Console.WriteLine(se.Message);
            }
        }

        /// <summary>
        /// Falls back to the first key from GetLocations when the configured source server has no
        /// location. Returns null when no locations are known, and that null is passed to
        /// InstallPackCompare as it is.
        /// </summary>
        private Location GetLocation(string sourceServer)
        {
            Location location = locationReader.GetLocation(sourceServer);
            if (location == null)
            {
                List<string> keys = locationReader.GetLocations();
                if (keys.Count > 0)
                    location = locationReader.GetLocation(keys[0]);
            }

            return location;
        }
    }
}
