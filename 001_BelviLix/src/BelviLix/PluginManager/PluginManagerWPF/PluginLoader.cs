/*
 * Installs a downloaded plugin package by running each installer it holds, then deleting the
 * files. InstallPlugin gives the package path to ExtractZip, which returns either that path itself
 * or the .msi and .exe files unpacked from a .zip into a new temp folder through the shell's COM
 * folder objects. The installers run one after another, .exe files directly and anything else
 * through msiexec, and their exit codes are folded into one ErrorCodes result. DeletePacket
 * removes each installer after it runs and the package last, ignoring failures. Subclasses supply
 * platform-specific loading through LoadPlugin.
 */
using System.Collections.Generic;
using System.Diagnostics;
using BelviLix.PluginManager.PluginManagerLib;
using BelviLix.PluginManager.PluginManagerWPF.Models;
using System.IO;
using System;
using System.Linq;

namespace BelviLix.PluginManager.PluginManagerWPF
{
    /// <summary>
    /// Platform specific plugin loaders
    /// </summary>
    public abstract class PluginLoader
    {
        /// <summary>
        /// Load plugin
        /// </summary>
        /// <param name="pluginName"></param>
        /// <param name="pluginStatus"></param>
        /// <returns></returns>
        public abstract bool LoadPlugin(string pluginName, SettingsStorage.PluginStatus pluginStatus);

        /// <summary>
        /// Install existing plugin packet
        /// </summary>
        /// <param name="pluginPath"></param>
        /// <returns></returns>
        public SettingsStorage.ErrorCodes InstallPlugin(string pluginPath)
        {
            // The result starts at success and is overwritten only on a non-zero exit or a
            // timeout, so it reflects the last installer that didn't return 0. For example, exits
            // of 3010 then 0 give ERROR_SUCCESS_REBOOT_REQUIRED, and exits of 1602 then 3010 also
            // give ERROR_SUCCESS_REBOOT_REQUIRED.
            var errorCodes = SettingsStorage.ErrorCodes.ERROR_SUCCESS;

            // Extract needed packages
            var cadPluginPacks = this.ExtractZip(pluginPath);

            foreach (var cadPluginPath in cadPluginPacks)
            {
                // Throwing here stops the loop: installers that already ran have been deleted,
                // while the remaining ones and the package stay on disk.
                if (!File.Exists(cadPluginPath))
                {
                    throw new FileNotFoundException();
                }

                var startInfo = new ProcessStartInfo();

                if (Path.GetExtension(cadPluginPath).ToLower() == ".exe")
                {
                    startInfo.FileName = cadPluginPath;
                }
                else
                {
                    startInfo.FileName = "msiexec.exe";
                    // The path is quoted so msiexec receives it as one argument; a non-zip .msi
                    // package reaches this line unchanged from ExtractZip.
                    startInfo.Arguments = "/i \"" + cadPluginPath + "\"";
                }

                using (var process = Process.Start(startInfo))
                {
                    // Waits at most 240000 ms, or four minutes, for each installer; HasExited then
                    // tells a finished run apart from a timeout.
                    process.WaitForExit(240000);

                    if (process.HasExited)
                    {
                        if (process.ExitCode != 0)
                        {
                            errorCodes = SettingsStorage.ErrorCodes.ERROR_FAULT;

                            // Non-zero codes other than these two stay ERROR_FAULT.
                            if (process.ExitCode == (int)SettingsStorage.ErrorCodes.ERROR_INSTALL_USEREXIT)
                            {
                                errorCodes = SettingsStorage.ErrorCodes.ERROR_INSTALL_USEREXIT;
                            }
                            else if (process.ExitCode == (int)SettingsStorage.ErrorCodes.ERROR_SUCCESS_REBOOT_REQUIRED)
                            {
                                errorCodes = SettingsStorage.ErrorCodes.ERROR_SUCCESS_REBOOT_REQUIRED;
                            }
                        }
                    }
                    else
                    {
                        // A timed-out installer is killed. If the kill fails, for example because
                        // the process exited in the meantime, the failure is ignored, and the
                        // result is ERROR_FAULT either way.
                        try
                        {
                            process.Kill();
                        }
                        catch
                        {

                        }
                        finally
                        {
                            errorCodes = SettingsStorage.ErrorCodes.ERROR_FAULT;
                        }
                    }
                }

                this.DeletePacket(cadPluginPath);
            }

            // For a non-zip package this is the same path as the single installer, which is
            // already deleted, so the File.Exists check makes this call do nothing.
            this.DeletePacket(pluginPath);

            return errorCodes;
        }

        /// <summary>
        /// Extracts from zip needed packages.
        /// </summary>
        /// <param name="pluginPath"></param>
        /// <returns></returns>
        private List<string> ExtractZip(string pluginPath)
        {
            var msiPacks = new List<string>();

            if (!File.Exists(pluginPath))
            {
                throw new FileNotFoundException();
            }

            if (Path.GetExtension(pluginPath).ToLower() == ".zip")
            {
                // GetTempPath ends with a separator, so this names a new folder after a GUID,
                // unique to each call.
                string tempPath = Path.GetTempPath() + Guid.NewGuid();

                if (!Directory.Exists(tempPath))
                {
                    Directory.CreateDirectory(tempPath);
                }

                // Creates the shell automation object from a fixed CLSID. NameSpace on the .zip
                // path then exposes the archive's contents as a folder, so CopyHere extracts them
                // into the temp folder.
                Shell32.Shell shell =
                    (Shell32.Shell)Activator.CreateInstance(System.Runtime.InteropServices.Marshal
                        .GetTypeFromCLSID(new Guid("13709620-C279-11CE-A49E-444553540000")));
                Shell32.Folder destinationFolder = shell.NameSpace(tempPath);
                Shell32.Folder sourceFile = shell.NameSpace(pluginPath);

                foreach (var file in sourceFile.Items())
                {
                    destinationFolder.CopyHere(file, 20);
                }

                // The shell copies in the background: wait until every item stands whole in the directory
                var itemCount = sourceFile.Items().Cast<object>().Count();
                // Counts only top-level items, and polls every 100 ms until the destination holds
                // that many and no file there reports as locked.
                while (destinationFolder.Items().Cast<object>().Count() < itemCount
                    || new DirectoryInfo(tempPath).GetFiles().Any(Utility.IsFileLocked))
                {
                    System.Threading.Thread.Sleep(100);
                }

                // Remove whitespaces from the file names in the directory
                foreach (var file in new DirectoryInfo(tempPath).GetFiles())
                {
                    // For example, "My Setup.msi" becomes "My_Setup.msi"; File.Move throws if a
                    // file with the new name already exists.
                    File.Move(file.FullName, Path.Combine(file.DirectoryName, file.Name.Replace(" ", "_")));
                }

                // Keeps top-level files ending in .msi or .exe in any letter case, in the order
                // Directory.GetFiles returns them, which is also the order they install in; other
                // extracted files stay in the temp folder.
                msiPacks = Directory.GetFiles(tempPath).Where(x => Path.GetExtension(x).ToLower() == ".msi" || Path.GetExtension(x).ToLower() == ".exe").ToList();
            }
            else
            {
                // Any non-zip file, whatever its extension, is returned as the only installer.
                msiPacks.Add(pluginPath);
            }

            return msiPacks;
        }

        /// <summary>
        /// Removes plugin packet
        /// </summary>
        /// <param name="pluginPath"></param>
        /// <returns></returns>
        private bool DeletePacket(string pluginPath)
        {
            // Always returns true: a missing file is skipped and a failed delete is ignored.
            try
            {
                if (File.Exists(pluginPath))
                {
                    File.Delete(pluginPath);
                }
            }
            catch
            {
                // ignored
            }

            return true;
        }
    }
}
