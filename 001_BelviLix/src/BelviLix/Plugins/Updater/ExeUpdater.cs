/*
 * Updates an installed program from a plugin install pack, taking a different path depending on
 * whether the plugin DLLs beside it are in use. UpdateExe checks the two DLLs for locks: a locked
 * AutoCAD DLL leads to ShowDownloadExeDialog, and otherwise a plain OK/Cancel prompt is shown.
 * Both paths end in DownloadExe, which downloads on a background worker behind a modal progress
 * bar. After the download it either runs the MSI silently and restarts the program, or shows the
 * file in Explorer. CloseExeFolder shuts Explorer windows open on the program's folder before
 * installing.
 */
using BelviLix.PluginManager.PluginManagerLib;
using BelviLix.PluginManager.PluginManagerWPF.Models;
using BelviLix.Plugins.Updater.Forms;
using BelviLix.Plugins.Updater.Properties;
using SHDocVw;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace BelviLix.Plugins.Updater
{
    public class ExeUpdater
    {
        /// <summary>
        /// A file path that LaunchInstallerAndExe starts after installing; its directory is where
        /// the plugin DLLs are looked for.
        /// </summary>
        private string installationPath;

        private string autocadPluginDLL = "MagiCreatePluginForAutoCAD.dll";
        private string revitPluginDLL = "MagiCreatePluginForRevit.dll";

        public ExeUpdater(string installationPath)
        {
            this.installationPath = installationPath;
        }

        public void UpdateExe(PluginLocalizDisplayModel model)
        {
            var folder = Path.GetDirectoryName(installationPath);
            var autocadDLL = Path.Combine(folder, autocadPluginDLL);
            var revitDLL = Path.Combine(folder, revitPluginDLL);

            // A missing DLL counts as not locked, so only an existing file that is in use changes
            // the path taken.
            var autocadDLLLocked = false;
            var revitDLLLocked = false;
            if (File.Exists(autocadDLL))
                autocadDLLLocked = Utility.IsFileLocked(new FileInfo(autocadDLL));
            if (File.Exists(revitDLL))
                revitDLLLocked = Utility.IsFileLocked(new FileInfo(revitDLL));

            // A locked AutoCAD DLL leads to the dialog that also offers saving the setup for
            // later. A locked Revit DLL alone still gets the plain prompt, which installs at once
            // from the temp folder when accepted.
            if (autocadDLLLocked)
            {
                ShowDownloadExeDialog(model);
                return;
            }
            else
            {
                PromptDialog dialog = new PromptDialog(Resources.ResourceManager.GetString("NewVersionAvailableExe") + " " + Resources.ResourceManager.GetString("InstallPromptExe"), Resources.ResourceManager.GetString("Ok"), Resources.ResourceManager.GetString("Cancel"));
                dialog.ShowDialog();
                if (dialog.DialogResult == DialogResult.OK)
                {
                    Console.WriteLine("Updating");
                    // Explorer windows on the program folder are closed before the download only
                    // in the Revit-locked case.
                    if (revitDLLLocked)
                        CloseExeFolder();
                    DownloadExe(model, true, Path.GetTempPath());
                }
                else
                    Console.WriteLine("DontUpdate");
            }
        }

        /// <summary>
        /// If the save dialog is cancelled, the same dialog is shown again through a recursive
        /// call, and this call downloads nothing. Repeated cancels therefore nest further calls
        /// until the user confirms or dismisses the first dialog.
        /// </summary>
        private void ShowDownloadExeDialog(PluginLocalizDisplayModel model)
        {
            McrUpdateDialog dialog = new McrUpdateDialog();
            dialog.ShowDialog();
            var proceed = true;
            if (dialog.DialogResult == DialogResult.OK)
            {
                string downloadPath = string.Empty;
                if (dialog.IsInstallNow)
                {
                    Console.WriteLine("Updating");
                    CloseExeFolder();
                    downloadPath = Path.GetTempPath();
                }
                else
                {
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    saveFileDialog.FileName = model.PluginLocalizInstallPack.FileName;
                    saveFileDialog.Filter = "Setup (*.msi)|*.msi";
                    DialogResult saveResult = saveFileDialog.ShowDialog();
                    if (saveResult == DialogResult.OK || saveResult == DialogResult.Yes)
                    {
                        // Only the folder of the chosen file is passed on; the file name the user
                        // picked is not used further here.
                        downloadPath = Path.GetDirectoryName(saveFileDialog.FileName);
                        dialog.Close();
                    }
                    else
                    {
                        ShowDownloadExeDialog(model);
                        proceed = false;
                    }
                    Console.WriteLine("DontUpdate");
                }
                if (proceed)
                    DownloadExe(model, dialog.IsInstallNow, downloadPath);
            }
            else
            {
                Console.WriteLine("DontUpdate");
            }
        }

        private void DownloadExe(PluginLocalizDisplayModel model, bool installNow, string downloadPath)
        {
            Downloader downloader = new Downloader();

            // installNow picks the progress window's title and message from resources, and it also
            // decides what happens after a successful download.
            string actionType = installNow ? Resources.ResourceManager.GetString("UpdaterExe") : Resources.ResourceManager.GetString("DownloaderExe");
            string message = installNow ? Resources.ResourceManager.GetString("UpdatingExe") : Resources.ResourceManager.GetString("DownloadingExe");
            Forms.ProgressBar progressBar = new Forms.ProgressBar(actionType, message);
            BackgroundWorker worker = new BackgroundWorker();
            var success = false;
            // Runs on the worker thread, so installing and restarting the program also happen
            // there, and the progress bar stays up until msiexec exits.
            worker.DoWork += (s, ea) =>
            {
                success = downloader.Download(model.PluginLocalizInstallPack,
                        downloadPath, false);
                if (success)
                {
                    if (installNow)
                        LaunchInstallerAndExe(downloader.FilePath);
                    else
                    {
                        if (Directory.Exists(downloadPath))
                            Process.Start("explorer.exe", String.Format("/select,\"{0}\"", downloader.FilePath));
                    }
                }
            };
            // Exceptions thrown in DoWork arrive here as e.Error and are shown under the action
            // title. A download that returns false just closes the bar without a message.
            worker.RunWorkerCompleted += (sender, e) =>
            {
                if (progressBar != null && progressBar.Visible)
                {
                    progressBar.Close();
                }
                if (e.Error != null)
                    MessageBox.Show(e.Error.Message, actionType);
            };
            // The worker starts before ShowDialog blocks. The completed handler is what closes the
            // modal progress bar and lets this method return.
            worker.RunWorkerAsync();
            progressBar.ShowDialog();
        }

        private void LaunchInstallerAndExe(string downloadPath)
        {
            if (File.Exists(downloadPath))
            {
                Process proc = new Process();
                proc.StartInfo.FileName = "msiexec";
                proc.StartInfo.UseShellExecute = true;
                proc.StartInfo.Verb = "runas";
                // /i installs the package and /qn suppresses its UI. The runas verb, which needs
                // UseShellExecute, asks for elevation.
                proc.StartInfo.Arguments = String.Format("/i \"{0}\" /qn", downloadPath);
                proc.Start();
                // Waiting for msiexec means the program restarts only after the install finishes;
                // if the file is missing, both steps are skipped.
                proc.WaitForExit();
                Process.Start(installationPath);
            }
        }

        private void CloseExeFolder()
        {
            ShellWindows shellWindows = new ShellWindows();
            foreach (InternetExplorer ie in shellWindows)
            {
                var filename = Path.GetFileNameWithoutExtension(ie.FullName).ToLower();
                var path = Path.GetDirectoryName(installationPath).Replace(" ", "%20").Replace("\\", "/");
                // Only windows whose host process is explorer are closed; other shell windows are
                // skipped.
                if (filename.Equals("explorer") && ie.LocationURL.Contains(path))
                {
                    ie.Quit();
                }
            }
        }
    }
}
