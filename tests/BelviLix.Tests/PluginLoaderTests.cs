/*
 * Runs InstallPlugin on small executable packages that exit with a chosen code, and checks how the
 * exit code is mapped and that the package file is deleted.
 */
using System.Diagnostics;
using System.IO;
using BelviLix.PluginManager.PluginManagerWPF;
using BelviLix.PluginManager.PluginManagerWPF.Models;
using Xunit;

namespace BelviLix.Tests
{
    public class PluginLoaderTests
    {
        [Fact]
        public void InstallPluginRunsThePackageMapsItsExitCodeAndDeletesIt()
        {
            var loader = new Loader();

            // Exit code 0 maps to ERROR_SUCCESS, and the package file is gone afterwards.
            var succeeding = Package(0);
            Assert.Equal(SettingsStorage.ErrorCodes.ERROR_SUCCESS, loader.InstallPlugin(succeeding));
            Assert.False(File.Exists(succeeding));

            // A non-zero exit code, here 5, maps to ERROR_FAULT.
            Assert.Equal(SettingsStorage.ErrorCodes.ERROR_FAULT, loader.InstallPlugin(Package(5)));

            // The file was deleted by the first install, so running it again throws.
            Assert.Throws<FileNotFoundException>(() => loader.InstallPlugin(succeeding));
        }

        private static string Package(int exitCode)
        {
            // A random name keeps runs apart.
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".exe");
            // The package is a shell script that exits with the given code, and chmod makes it
            // executable, so this needs a Unix-like system.
            File.WriteAllText(path, "#!/bin/sh\nexit " + exitCode + "\n");
            Process.Start("chmod", "+x " + path).WaitForExit();
            return path;
        }

        private class Loader : PluginLoader
        {
            /// <summary>
            /// Answers true for any plugin, so the test depends only on InstallPlugin.
            /// </summary>
            public override bool LoadPlugin(string pluginName, SettingsStorage.PluginStatus pluginStatus)
            {
                return true;
            }
        }
    }
}
