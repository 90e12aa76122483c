/*
 * Command-line entry point: it checks the arguments, applies an optional UI culture and passes the
 * rest to PluginUpdater.Check, whose result becomes the process exit code. Each failure has a
 * fixed negative code: -10 for fewer than three arguments, -11 for an unknown platform, -12 for an
 * empty name, -13 for an empty GUID, and -99 for any exception, whose message is shown in a
 * message box.
 */
using System;
using BelviLix.Plugins.Updater;
using System.Windows.Forms;
using System.Linq;

using System.Threading;

namespace PluginUpdater
{
    public static class Program
    {
        /// <summary>
        /// args           0 = bim app (mcaca, mcrev, exe)
        /// args           1 = plugin name
        /// args           2 = plugin guid
        /// args(optional) 3 = culture info
        /// args(optional) 4 = path to local drive, for installing
        /// </summary>
        /// <param name="args"></param>
        [STAThread]
        public static int Main(string[] args)
        {
            // Wraps all the work so that any exception, including one from an unknown culture
            // name, ends as exit code -99 instead of an unhandled crash.
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                if (args.Count() < 3)
                {
                    MessageBox.Show("Please add missing arguments:\n" + "'pluginupdater.exe mcaca 'my plugin' {123}' \n" +
                                    "or\n" + "'pluginupdater exe 'my executable' {123} 'intallaion path like c:\\Temp'");
                    return -10;
                }

                // Lower-cased, so "MCREV" is accepted as "mcrev"; the name and GUID keep their
                // case, and PluginUpdater upper-cases the GUID itself.
                var platform = args[0].ToLower();
                var pluginName = args[1];
                var pluginGuid = args[2];

                var installationPath = string.Empty;
                var isExe = false;

                if (args.Count() > 3)
                {
                    var cultureInfo = args[3];

                    // An empty fourth argument skips the culture but still lets a fifth argument
                    // follow; an unknown culture name throws CultureNotFoundException, which ends
                    // as -99.
                    if (!string.IsNullOrEmpty(cultureInfo))
                    {
                        Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(cultureInfo);
                    }
                }

                if (args.Count() > 4)
                {
                    // PluginUpdater hands this path only to ExeUpdater, so only the exe platform
                    // makes use of it.
                    installationPath = args[4];
                }

                if (platform == "exe")
                {
                    isExe = true;
                }

                // Runs after the culture has been applied, so an invalid culture name returns -99
                // before a bad platform can return -11.
                if (!platform.Equals("mcaca") && !platform.Equals("mcrev") && !platform.Equals("exe"))
                {
                    MessageBox.Show("Only AutoCAD/Revit platform or separate executable are currently supported");
                    return -11;
                }

                if (string.IsNullOrEmpty(pluginName))
                {
                    MessageBox.Show("Caller plugin name is required");
                    return -12;
                }

                if (string.IsNullOrEmpty(pluginGuid))
                {
                    MessageBox.Show("Caller plugin GUID is required");
                    return -13;
                }

                var pluginUpdate = new BelviLix.Plugins.Updater.PluginUpdater(platform, pluginName, pluginGuid, installationPath);
                // Returns 1 only when an update was downloaded and confirmed, and 0 otherwise.
                return pluginUpdate.Check(isExe);
            }
            catch (Exception ex)
            {
                if (ex.InnerException != null)
                {
                    MessageBox.Show(ex.InnerException.Message, ex.Message);
                }
                else
                {
                    MessageBox.Show(ex.Message);
                }

                return -99;
            }
        }
    }
}
