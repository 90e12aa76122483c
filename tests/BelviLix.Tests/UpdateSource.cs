/*
 * Test fixture that stands up a local update location for the plugin updater and plugin manager
 * tests. The constructor writes plugins.xml and one package to a fresh temp folder and starts an
 * HTTP listener on a free loopback port, served by a background thread. It then rewrites
 * Locations.xml to point at that listener, switches the saved source server to "Test" after
 * remembering the old value, and creates two uninstall keys. Dispose reverses each of these
 * changes and then stops the listener, which ends the serving thread.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BelviLix.PluginManager.PluginManagerWPF;
using BelviLix.PluginManager.PluginManagerWPF.Models;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelviLix.Tests
{
    /// <summary>
    /// A temporary update location: plugins.xml and a package served over HTTP from a temporary folder,
    /// named in Locations.xml beside the program and chosen as the source server, with the products
    /// that the list names as installed marked so in the registry. All is put back afterwards.
    /// </summary>
    public sealed class UpdateSource : IDisposable
    {
        public const string InstalledGuid = "{11111111-1111-1111-1111-111111111111}";
        /// <summary>
        /// This differs only in letter case from the Hood tool's PreviousInstallGuid in the list.
        /// </summary>
        public const string OldHoodGuid = "{22222222-AAAA-2222-2222-222222222222}";
        private const string UninstallKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\";
        /// <summary>
        /// Old tool's InstallGuid equals InstalledGuid. Only HoodTool.msi is written to the folder,
        /// so requests for any other package get 404.
        /// </summary>
        private const string Plugins = @"<Plugins>
  <InstallPack Program='mcaca' PluginName='Duct tool' Date='2026-01-01' FileSize='1' FileName='DuctTool.msi' Discipline='Ventilation' InstallGuid='{33333333-3333-3333-3333-333333333333}' />
  <InstallPack Program='mcaca' PluginName='Hood tool' Date='2026-03-01' FileSize='7' FileName='HoodTool.msi' Discipline='Ventilation' InstallGuid='{22222222-2222-2222-2222-222222222223}' PreviousInstallGuid='{22222222-aaaa-2222-2222-222222222222}' />
  <InstallPack Program='mcaca' PluginName='Pipe tool' Date='2026-06-01' FileSize='1' FileName='PipeTool.msi' Discipline='' InstallGuid='{44444444-4444-4444-4444-444444444444}' />
  <InstallPack Program='mcaca' PluginName='Old tool' Date='2025-01-01' FileSize='1' FileName='OldTool.msi' Discipline='Sewerage' InstallGuid='{11111111-1111-1111-1111-111111111111}' />
  <InstallPack Program='mcaca' PluginName='Garden tool' Date='2026-02-01' FileSize='1' FileName='GardenTool.msi' Discipline='Landscaping' InstallGuid='{55555555-5555-5555-5555-555555555555}' />
  <InstallPack Program='mcaca' PluginName='Hood tool 9' Date='2026-02-01' FileSize='1' FileName='HoodTool9.msi' ProgramVersion='9.0' InstallGuid='{66666666-6666-6666-6666-666666666666}' />
  <InstallPack Program='mcrev' PluginName='Revit tool' Date='2026-02-01' FileSize='1' FileName='RevitTool.msi' ProgramVersion='9.0_2024' InstallGuid='{77777777-7777-7777-7777-777777777777}' />
</Plugins>";

        private readonly HttpListener listener = new HttpListener();
        private readonly string locationsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Locations.xml");
        /// <summary>
        /// Original Locations.xml text, which Dispose writes back.
        /// </summary>
        private readonly string shippedLocations;
        /// <summary>
        /// Source server saved before the change. Null means no value was stored, and Dispose then
        /// deletes the value instead of restoring it.
        /// </summary>
        private readonly string sourceServer;

        public UpdateSource()
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, "plugins.xml"), Plugins);
            File.WriteAllText(Path.Combine(Folder, "HoodTool.msi"), "package");

            // Binding to port 0 lets the OS pick a free port. The probe is stopped so HttpListener
            // can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            // As a background thread, it does not keep the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();

            // This is read before the file is overwritten, so that Dispose can restore it.
            // ReadAllText throws if the program folder has no Locations.xml.
            shippedLocations = File.ReadAllText(locationsPath);
            // Only the "Test" entries point at the listener. "Down" names loopback port 1.
            File.WriteAllText(locationsPath, $@"<Locations>
  <Location Program='mcaca' Name='Down' Url='http://127.0.0.1:1/' />
  <Location Program='mcaca' Name='Test' Url='{Url}' />
  <Location Program='mcrev' Name='Test' Url='{Url}' />
</Locations>");

            // The platform is set before any SettingsStorage is created.
            SettingsPluginMgr.Platform = SettingsStorage.Platform.MCACA;
            var settings = new SettingsStorage();
            sourceServer = settings.SourceServer;
            settings.SourceServer = "Test";

            // Creating keys under LocalMachine usually needs administrator rights. Each key handle
            // is closed at once.
            Registry.LocalMachine.CreateSubKey(UninstallKey + InstalledGuid).Dispose();
            Registry.LocalMachine.CreateSubKey(UninstallKey + OldHoodGuid).Dispose();
        }

        public string Folder { get; } = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public string Url { get; }

        public void Dispose()
        {
            // Passing false makes a missing key no error.
            Registry.LocalMachine.DeleteSubKey(UninstallKey + InstalledGuid, false);
            Registry.LocalMachine.DeleteSubKey(UninstallKey + OldHoodGuid, false);
            if (sourceServer != null)
            {
                new SettingsStorage().SourceServer = sourceServer;
            }
            else
            {
                Registry.CurrentUser.OpenSubKey(SettingsStorage.SubKeyRoot, true).DeleteValue("SourceServer", false);
            }

            File.WriteAllText(locationsPath, shippedLocations);
            // Closing the listener makes the blocked GetContext throw, and Serve's catch then
            // returns.
            listener.Close();
            Directory.Delete(Folder, true);
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                // The URL path maps to a file in Folder. For example, /plugins.xml maps to
                // Folder\plugins.xml, and "/" maps to the folder itself, which fails File.Exists
                // and gets 404.
                var path = Path.Combine(Folder, context.Request.Url.AbsolutePath.TrimStart('/'));
                if (File.Exists(path))
                {
                    var bytes = File.ReadAllBytes(path);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }

                // Closing sends the response, with the default status 200 unless 404 was set.
                context.Response.Close();
            }
        }
    }

    /// <summary>
    /// xUnit creates one UpdateSource for all classes in this collection and disposes it after the
    /// last of them.
    /// </summary>
    [CollectionDefinition("Update source")]
    public class UpdateSourceCollection : ICollectionFixture<UpdateSource>
    {
    }
}
