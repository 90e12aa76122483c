/*
 * Checks one installed plugin for a newer version and, if the user agrees, downloads it. The
 * constructor sets the process-wide SettingsPluginMgr.Platform and Issue from the platform string
 * before creating SettingsStorage, whose discipline paths depend on them. Check reads the
 * available plugins through PluginUpdates and looks for the entry whose previous install GUID
 * matches the caller's. An exe caller is passed to ExeUpdater, while other callers get a Yes/No
 * prompt and then DownloadPlugin. The int returned is 1 only after an Update-status package has
 * been downloaded and the follow-up dialog confirmed; otherwise it is 0.
 */
using System;
using System.Windows.Forms;
using BelviLix.PluginManager.PluginManagerWPF;
using BelviLix.PluginManager.PluginManagerWPF.Models;
using BelviLix.PluginManager.PluginManagerLib;
using System.IO;
using System.Diagnostics;

namespace BelviLix.Plugins.Updater
{
    public class PluginUpdater
    {
        private string platform;
        private string pluginName;
        private string pluginGuid;
        private string installationPath;
        private PluginUpdates pluginUpdates;

        public PluginUpdater(string platform, string pluginName, string pluginGuid, string installationPath)
        {
            this.platform = platform;
            this.pluginName = pluginName;
            // Upper-cased because Check compares with string.Equals, which is ordinal and
            // case-sensitive: "{ab12}" passed here matches a stored "{AB12}" but never a stored
            // lower-case GUID.
            this.pluginGuid = pluginGuid.ToUpper();
            this.installationPath = installationPath;

            // Set configuration for plugin manager
            switch (platform)
            {
                // Any other string leaves the static settings at whatever they held before;
                // Program rejects such strings before this constructor runs.
                case "mcaca":
                    SettingsPluginMgr.Platform = SettingsStorage.Platform.MCACA;
                    SettingsPluginMgr.Issue = SettingsStorage.Issue.Plugins;
                    break;
                case "mcrev":
                    SettingsPluginMgr.Platform = SettingsStorage.Platform.MCREV;
                    SettingsPluginMgr.Issue = SettingsStorage.Issue.Plugins;
                    break;
                case "exe":
                    SettingsPluginMgr.Platform = SettingsStorage.Platform.EXE;
                    SettingsPluginMgr.Issue = SettingsStorage.Issue.Plugins;
                    break;
            }

            pluginUpdates = new PluginUpdates();
            this.SettingsStorage = new SettingsStorage();
        }

        public SettingsStorage SettingsStorage { get; set; }

        /// <summary>
        /// Check updates to the source plugin.
        /// </summary>
        /// <param name="isExe"></param>
        /// <returns></returns>
        public int Check(bool isExe)
        {
            // An exe caller reads the "mcaca" locations rather than "exe", while the other
            // platforms read their own.
            pluginUpdates.SetProgramAndReadLocations(isExe ? "mcaca" : platform);
            pluginUpdates.CheckPluginUpdates();

            // Find returns the first match or null, and entries without a previous install GUID
            // are skipped.
            PluginLocalizDisplayModel update = this.pluginUpdates.AllPluginDisplayList.Find(p => p.PreviousInstallGuid != null && p.PreviousInstallGuid.Equals(this.pluginGuid));

            if (update != null)
            {
                if (isExe)
                {
                    var updateExe = new ExeUpdater(installationPath);
                    // Check itself shows no prompt on this path and returns 0 once ExeUpdater
                    // finishes.
                    updateExe.UpdateExe(update);
                }
                else if (MessageBox.Show("A new version of this plugin is available. Do you want to download it?", this.pluginName + " - Updater",
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    return DownloadPlugin(update);
                }
            }

            return 0;
        }

        private int DownloadPlugin(PluginLocalizDisplayModel model)
        {
            Downloader downloader = new Downloader();

            // Only an Update-status model asks where to save; any other status downloads to the
            // default PluginInstallPath.
            if (model.PluginStatus == SettingsStorage.PluginStatus.Update)
            {
                var fileDialog = new SaveFileDialog();
                fileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                fileDialog.FileName = model.PluginLocalizInstallPack.FileName;
                fileDialog.Filter = "Setup (*.msi)|*.msi|Zip-file (*.zip)|*.zip|Setup (*.exe)|*.exe";

                var dialogResult = fileDialog.ShowDialog();

                if (dialogResult == DialogResult.OK || dialogResult == DialogResult.Yes)
                {
                    // Only the chosen folder is kept. A file name typed into the dialog isn't
                    // used, because the path below is rebuilt from the install pack's FileName.
                    this.SettingsStorage.PluginInstallPath = Path.GetDirectoryName(fileDialog.FileName);
                }
                else
                {
                    return 0;
                }
            }

            if (!downloader.Download(model.PluginLocalizInstallPack, this.SettingsStorage.PluginInstallPath, false))
            {
                return 0;
            }

            var downloaded = new DownloadedDialog(this.platform, this.pluginName);

            // Cancelling this dialog, or confirming it for a model whose status isn't Update,
            // returns 0 even though the download has already happened.
            if (downloaded.ShowDialog() == DialogResult.OK)
            {
                if (model.PluginStatus == SettingsStorage.PluginStatus.Update)
                {
                    var completeFilePath = $"{this.SettingsStorage.PluginInstallPath}\\{model.PluginLocalizInstallPack.FileName}";
                    if (File.Exists(completeFilePath))
                    {
                        // Opens Explorer with the downloaded file selected; this is skipped if the
                        // file isn't found at the rebuilt path.
                        Process.Start("explorer.exe", $"/select,\"{completeFilePath}\"");
                    }

                    return 1;
                }
                else
                    return 0;
            }
            else
            {
                return 0;
            }
        }
    }
}
